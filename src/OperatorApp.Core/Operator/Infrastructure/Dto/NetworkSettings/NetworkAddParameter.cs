/*
 * One additional network parameter: its value type, numeric value and long state.
 */
namespace Operator.Infrastructure.Dto.NetworkSettings
{
    public class NetworkAddParameter
    {
        public int ValueType { get; set; }
        public double Value { get; set; }
        public long State { get; set; }
    }
}
