using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Parameters that are given by user for connection to meter
    /// </summary>
    public class MeterConnectionInfo
    {
        /// <summary>
        /// Both dictionaries are created here, so lookups do not need a null check unless something
        /// replaces them.
        /// </summary>
        public MeterConnectionInfo()
        {
            UspdProperties = new Dictionary<string, string>();
            MeterProperties = new Dictionary<string, string>();
        }

        /// <summary>
        /// USPD
        /// </summary>
        public string UspdName { get; set; }

        /// <summary>
        /// Name and value settings for the connection device.
        /// </summary>
        public IDictionary<string, string> UspdProperties { get; set; }

        public string MeterName { get; set; }

        public IDictionary<string, string> MeterProperties { get; set; }
    }
}
