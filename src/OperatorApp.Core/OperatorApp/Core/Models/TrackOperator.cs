/*
 * Plain data holder pairing an operator's identifier and name with their task list.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace OperatorApp.Core.Models
{
    public class TrackOperator
    {
        public int OperatorId { get; set; }

        public string Name { get; set; }

        public List<TrackTask> Tasks { get; set; }
    }
}
