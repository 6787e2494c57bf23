/*
 * Adds the device type description to the fields of JsonDeviceForInput.
 */
namespace Operator.Infrastructure.Dto 
{
    public class JsonDevice : JsonDeviceForInput
    {
        public JsonDeviceType DeviceType { get; set; }
    }
}
