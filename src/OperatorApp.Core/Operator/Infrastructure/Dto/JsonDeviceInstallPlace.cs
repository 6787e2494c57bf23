/*
 * Identifies one tree node by name, path and id, and lists the devices installed there.
 */
namespace Operator.Infrastructure.Dto
{
    public class JsonDeviceInstallPlace
    {
        public string NodeName { get; set; }
        public string NodePath { get; set; }
        public long NodeId { get; set; }
        public JsonDevice[] Devices { get; set; }
    }
}
