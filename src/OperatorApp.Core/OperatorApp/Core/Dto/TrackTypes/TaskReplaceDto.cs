/*
 * A task whose details are replacement points rather than plain tree objects.
 */
using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    public class TaskReplaceDto : TaskDtoBase
    {
        public List<TreePointReplaceDto> TaskDetails { get; set; }
    }
}
