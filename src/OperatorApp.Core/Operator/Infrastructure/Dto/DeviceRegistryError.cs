using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Check error for a device, with the inputs that caused it.
    /// </summary>
    public class DeviceRegistryError
    {
        public DeviceRegistryError()
        {
            Properties = new List<JsonDeviceProperty>();
        }

        /// <summary>
        /// Error message
        /// </summary>
        public string SummaryActive { get; set; }

        /// <summary>
        /// Error message
        /// </summary>
        public string SummaryReactive { get; set; }

        /// <summary>
        /// Point to verified value
        /// </summary>
        public string Method { get; set; }

        /// <summary>
        /// Inputs that caused error
        /// </summary>
        public IList<JsonDeviceProperty> Properties { get; set; }

        /// <summary>
        /// Helper
        /// </summary>
        /// <param name="name"></param>
        /// <param name="displayValue"></param>
        public void AddProperty(string name, object displayValue)
        {
            // Adds to Properties, which the constructor always creates. It fails only if the list
            // is later set to null.
            Properties.Add(new JsonDeviceProperty
            {
                DisplayName = name,
                DisplayValue = displayValue
            });
        }
    }
}
