/*
 * Carries one meter reading to send: node, point parameter, time and tariff, the read Value with
 * an optional ChangedValue, and a malfunction flag.
 */
namespace Operator.Infrastructure.Dto
{
    public class MeterDataEntryForPost
    {
        public MeterDataEntryForPost() {}

        public long NodeId { get; set; }
        public long PointParamId { get; set; }
        public System.DateTime Timestamp { get; set; }
        public int TariffNumber { get; set; }
        public string TariffName { get; set; }
        public double Value { get; set; }
        public double? ChangedValue { get; set; }

        public bool Malfunction { get; set; }
    }
}
