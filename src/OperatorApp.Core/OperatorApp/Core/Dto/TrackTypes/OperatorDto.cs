/*
 * Holds a service user together with ordinary tasks and meter-replacement tasks listed under that
 * user.
 */
using OperatorApp.Core.Dto.TrackTypes;
using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    public class OperatorDto
    {
        public int ID_ServiceUser { get; set; }//int ID_ServiceUser
        public string Name { get; set; }// string Name
        public IList<TaskReplaceDto> ReplaceTasks { get; set; }
        public IList<TaskDto> Tasks { get; set; }
    }
}
