/*
 * Describes one network parameter type: id, names, units, summability, default display, group and
 * sphere. It has the same fields as GridDataColumnHeader.
 */
namespace Operator.Infrastructure.Dto.NetworkSettings
{
    public class NetworkParamTypes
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
