/*
 * Describes the meter being mounted in a replacement, with the communication types of the old and
 * the new meter; DbMeterReplace reads all of it.
 */
namespace OperatorApp.Core.Dto.TrackTypes;

public class MeterMountDto
{
    public string Name { get; set; }

    public string Type { get; set; }

    public string SerialNumber { get; set; }

    public int CanReadCurrents { get; set; }

    public int MeterDataState { get; set; }

    public string OldMeterCommunicationType { get; set; }

    public string NewMeterCommunicationType { get; set; }
}
