using System;

namespace OperatorApp.Core.Dto.TrackTypes
{
    /// <summary>
    /// An earlier reading for one tariff. The Prev fields are null when there is no history.
    /// </summary>
    public class TrackValueDto
    {
        public DateTime? PrevDate { get; set; } //DateTime? 
        public DateTime DateValue { get; set; } //DateTime DateValue
        public int TariffNumber { get; set; }//int TariffNumber
        public string TariffName { get; set; } //string TariffName
        public double? PrevValue { get; set; } //double? PrevValue
        /// <summary>
        /// Потребление, является абсолютным, например "150 кВт*ч"
        /// </summary>
        public double? PrevConsumption { get; set; }//double? PrevConsumption
    }
}
