/*
 * Extends JsonNode with the identity fields of a device node and its meter, and nests further
 * instances of the same type in Children. Attributes is read-only and exposes the private list
 * created with each instance, so callers add to that list rather than replace it.
 */
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    public class DeviceRegistryModelProperties : JsonNode
    {
        public ICollection<JsonDeviceProperty> Attributes => _attributes;
        public string NodeName { get; set; }
        public long NodeId { get; set; }
        public long MeterId { get; set; }
        public string MeterType { get; set; }
        public string MeterNumber { get; set; }
        public ICollection<DeviceRegistryModelProperties> Children { get; set; }
        private readonly List<JsonDeviceProperty> _attributes = new List<JsonDeviceProperty>();
    }
}
