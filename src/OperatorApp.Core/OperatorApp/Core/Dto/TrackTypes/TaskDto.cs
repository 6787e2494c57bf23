using System;
using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    /// <summary>
    /// Fields shared by reading and replacement tasks. The plan dates are UTC.
    /// </summary>
    public class TaskDtoBase
    {
        public int Id { get; set; }//int ID
        public int TaskType { get; set; }//int TaskType
        public string Name { get; set; }//string Name
        public int UserCreatedId { get; set; }
        public DateTime DT_Created { get; set; }//DateTime DT_Created -- DateTime.UtcNow When(?) Task was created
        public DateTime From { get; set; }//DateTime DT_PlanBegin Task planed to begin at (UTC)
        public DateTime To { get; set; }//DateTime DT_PlanEnd - Ended at
        /// <summary>
        /// Not nullable, so a task that has not started comes through as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime TaskBeginFact { get; set; }//"beginFact": "2025-02-06T14:33:48Z", //DT_TaskBegin Начало. Null if not started
        /// <summary>
        /// The same applies here: a task that has not ended holds DateTime.MinValue.
        /// </summary>
        public DateTime TaskEndFact { get; set; }// "endFact": "2025-02-06T14:33:48Z",   // DT_TaskEnd Конец. Null if not ended
        public int CompletedCount { get; set; }//Кол-во опрошенных точек учета
        public float CompletedPercent { get; set; }//% опроса
        public int PassedCount { get; set; }//Кол-во пропущенных точек учета
        public float PassedPercent { get; set; }//% пропущенных точек учета
        /// <summary>
        /// Only the codes 0 and 2 are listed; 1 is not mentioned.
        /// </summary>
        public int CalcBackground { get; set; } //   - 0-Есть, 2-Нет
    }
    /// <summary>
    /// A reading task whose details are object nodes, each carrying its meters.
    /// </summary>
    public class TaskDto : TaskDtoBase
    {
        public List<TreeObjectDto> TaskDetails { get; set; }//List<TreeObjectDto> AllElements
    }
}
