namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Значения потребления точки учета
    /// </summary>
    public class JsonCalculatedMeterValue
    {
        /// <summary>
        /// Код параметра
        /// </summary>
        public long ParameterId { get; set; }

        /// <summary>
        /// Код типа параметра
        /// </summary>
        public long ParameterTypeId { get; set; }

        /// <summary>
        /// Тариф параметра
        /// </summary>
        public int RateNumber { get; set; }

        /// <summary>
        /// Показание при монтаже
        /// </summary>
        public double? MountValue { get; set; }

        /// <summary>
        /// Показание при демонтаже
        /// </summary>
        public double? DismountValue { get; set; }
    }
}
