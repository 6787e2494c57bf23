/*
 * Describes one measured parameter by id, type and name, with its previous values and an optional
 * previous unit id.
 */
using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    public class TrackParamDto
    {
        public int ParamId { get; set; }//Id_Param
        public int ParamTypeId { get; set; }//Id_ParamType
        public string ParamName { get; set; }//Name
        public IList<TrackValueDto> Values { get; set; }//IList<TrackValueDto> Values
        public int? PrevIdUnits { get; set; }//Id_Units
    }
}
