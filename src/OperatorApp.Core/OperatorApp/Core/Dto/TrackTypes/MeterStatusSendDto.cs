/*
 * Pairs a meter id with an integer status code.
 */
namespace OperatorApp.Core.Dto.TrackTypes
{
    public class MeterStatusSendDto
    {
        public int Id { get; set; }
        public int MeterStatus { get; set; }
    }
}
