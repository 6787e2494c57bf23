using System;

namespace Operator.Infrastructure.Dto.UserProfileV2
{
    /// <summary>
    /// Contract as carried inside a customer of the second profile version.
    /// </summary>
    public class UserProfileContract
    {
        /// <summary>
        /// Номер договора
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// (основной, заготовка и т п)
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Дата начала действия договора
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Дата окончания действия договора
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Максимальная мощность объекта
        /// </summary>
        public float MaxPower { get; set; }
        /// <summary>
        /// Организация-поставщик электроэнергии
        /// </summary>
        public string PowerSupplyOrganization { get; set; }
    }
}
