/*
 * Carries one measured parameter value with its state, the point and parameter it belongs to, and
 * a Level.
 */
namespace Operator.Infrastructure.Dto
{
    public class JsonDeviceParameter
    {
        /// <summary>
        /// Leaves every property at its default, so Value and State are 0 until a caller sets them.
        /// </summary>
        public JsonDeviceParameter()
        {
        }

        public int Level { get; set; }
        
        public int PointId { get; set; }
        public string PointName { get; set; }
        public int ParamId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Показатель
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Состояние (достоверность)
        /// </summary>
        public int State { get; set; }
        public string ParameterName { get; set; }
    }
}
