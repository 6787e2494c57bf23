/*
 * Describes how a meter is reached: its communication type, IP address and port. The values are
 * either set directly or read from a meter's stored property list, and ConnectionString joins them
 * into one text.
 */
using OperatorApp.Core.Entities;

namespace OperatorApp.Core.Models
{
    //средства связи и передачи информации прибора учета
    public class MeterCommunication
    {
        public MeterCommunication()
        {
        }

        // Read back from the properties that DbMeter.UpdateCommunication stores.
        public MeterCommunication(List<DbProperty> properties)
        {
            // A null list is read like an empty one.
            properties ??= new List<DbProperty>();
            CommunicationType = new TypeCommunication { Name = properties.GetPropValue(PropertyTypeCodes.CommunicationType) };
            IPAddress = properties.GetPropValue(PropertyTypeCodes.IPAddress);
            // A missing or non-numeric port becomes 0.
            IPPort = int.TryParse(properties.GetPropValue(PropertyTypeCodes.IPPort), out var port) ? port : 0;
        }

        public TypeCommunication CommunicationType { get; set; }

        public string IPAddress { get; set; }

        public int IPPort { get; set; }

        /// <summary>
        /// With type "HTTP", address A and port 8080 give "A". Any other type, including a null
        /// one, gives "A:8080".
        /// </summary>
        public string ConnectionString => CommunicationType?.Name == "HTTP" ? $"{IPAddress}" : $"{IPAddress}:{IPPort}";
    }
}
