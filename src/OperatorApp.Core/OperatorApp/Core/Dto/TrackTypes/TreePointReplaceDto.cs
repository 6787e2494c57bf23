/*
 * A tree point that carries replacement meters; IsMeterCommunication starts as false.
 */
using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    public class TreePointReplaceDto : TreePointDtoBase
    {
        public IList<MeterReplaceDto> Meters { get; set; }//IList Meters
        public bool IsMeterCommunication { get; set; } = false; // только для MPZ
    }
}
