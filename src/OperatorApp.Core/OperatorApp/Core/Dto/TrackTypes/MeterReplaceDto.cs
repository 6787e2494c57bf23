/*
 * Describes a replacement as a removed meter and an installed meter, plus the installed meter's
 * type and serial number.
 */
using Operator.Infrastructure.Dto.TrackTypes;

namespace OperatorApp.Core.Dto.TrackTypes
{

    public class MeterReplaceDto : MeterDtoBase
    {
        public MeterDto MeterRemove { get; set; }
        public MeterDto MeterInstall { get; set; }
        public string InstallType { get; set; }
        public string InstallSerialNumber { get; set; }
    }
}
