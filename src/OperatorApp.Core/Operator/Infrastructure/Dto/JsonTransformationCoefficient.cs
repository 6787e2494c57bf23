namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// A transformation coefficient. Value is the number in use; the formulas may be null.
    /// </summary>
    public class JsonTransformationCoefficient
    {
        /// <summary>
        /// Численное значение коэффициента.
        /// </summary>

        public double Value { get; set; }
        /// <summary>
        /// Формула числителя
        /// </summary>
        public string? Numerator { get; set; }
        /// <summary>
        /// Формула знаменателя
        /// </summary>
        public string? Denominator { get; set; }
    }
}
