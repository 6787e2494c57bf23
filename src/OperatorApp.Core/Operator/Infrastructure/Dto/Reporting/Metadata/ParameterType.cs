/*
 * Describes a telemetry parameter type for reports. It has the same id, name, unit, summable,
 * default, group and sphere fields as NetworkParamTypes.
 */
using System.Diagnostics.CodeAnalysis;

namespace Operator.Infrastructure.Dto.Reporting.Metadata
{
    public class ParameterType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string UnitsName { get; set; }
        public int UnitsId { get; set; }
        public bool IsSummable { get; set; }
        public bool IsDefault { get; set; }
        public int GroupId { get; set; }
        public int SphereId { get; set; }
    }
}
