using System;

namespace OperatorApp.Core.Dto.TrackTypes
{
    /// <summary>
    /// One reading sent for a single parameter and tariff. Value is nullable, but MeterSendDto
    /// never leaves it null.
    /// </summary>
    public class TrackValuesSendDto
    {
        /// <summary>
        /// 1-Энергия реактивная, 2-Энергия активная
        /// int Id_Param
        /// </summary>
        public int ParamId { get; set; }
        /// <summary>
        /// -1 - кол-во тарифов конфигурируется
        /// 1-4 - Кол-во тарифов (1-4) из возможных в системе
        /// 8 - суммарная энергия
        /// </summary>
        public int TariffNumber { get; set; }
        /// <summary>
        /// DateTime Date
        /// </summary>
        public DateTime Date { get; set; }
        /// <summary>
        /// double? Value
        /// </summary>
        public double? Value { get; set; }
        /// <summary>
        /// int? Id_Units
        /// </summary>
        public int? IDUnits { get; set; }
    }
}
