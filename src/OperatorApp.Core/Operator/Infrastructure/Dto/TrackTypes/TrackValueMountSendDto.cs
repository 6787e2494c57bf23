/*
 * For each parameter and tariff, the values at dismount and at mount.
 */
namespace Operator.Infrastructure.Dto.TrackTypes
{
    public class TrackValueMountSendDto
    {
        public int ParamId { get; set; }
        public int TariffNumber { get; set; }
        public double DisMountValue { get; set; }
        public double MountValue { get; set; }
    }
}
