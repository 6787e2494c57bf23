/*
 * Builds a tracked work task from either a received task DTO or a stored DbTask and holds counters
 * that views can observe. The DbTask constructor builds points with either reading meters or
 * replacement meters, depending on the task type. It then totals meter, passed and completed
 * counts from those points and sets Available from the planned time window. UpdateReadDataStep and
 * UpdateComletedCount recompute the aggregate values after point or meter state changes.
 */
using OperatorApp.Core.Dto.TrackTypes;
using OperatorApp.Core.Entities;
using Operator.Infrastructure.Models.Enums;
using CommunityToolkit.Mvvm.ComponentModel;

namespace OperatorApp.Core.Models;

[INotifyPropertyChanged]
public partial class TrackTask
{
    public int TrackTaskId { get; set; }
    public int TaskId { get; set; }
    public int TaskIdDb { get; set; }
    public string? TaskName { get; set; }
    public DateTime TaskBegin { get; set; }
    public DateTime TaskEnd { get; set; }
    public DateTime TaskBeginFact { get; set; }
    public DateTime TaskEndFact { get; set; }
    public DateTime CreatedTime { get; set; }
    public DateTime SynchronizedTime { get; set; }
    [ObservableProperty]
    private int _passedCount;
    [ObservableProperty]
    private int _completedCount;
    private int _readDataStep;
    public int CalcBackground { get; set; }
    public List<TrackPoint>? Objects { get; set; }
    public int MetersCount { get; set; }
    public string Passed { get; set; } = null!;
    public string Completed { get; set; } = null!;
    public bool Available { get; set; }
    [ObservableProperty]
    private TaskType _typeOfTask;
    /// <summary>
    /// SetProperty raises PropertyChanged only when the new value differs from the stored one.
    /// </summary>
    public int ReadDataStep
    {
        get 
        {
            return _readDataStep; 
        }
        set
        {
            SetProperty(ref _readDataStep, value);
        }
    }

    public TrackTask()
    {
    }

    public TrackTask(TaskDtoBase t)
    {
        TaskId = t.Id;
        // A missing name falls back to a fixed prefix followed by the Id.
        TaskName = t.Name ?? $"задание {t.Id}";
        TaskBegin = t.From;
        TaskEnd = t.To;
        TaskBeginFact = t.TaskBeginFact;
        TaskEndFact = t.TaskEndFact;
        CreatedTime = DateTime.Now;
        PassedCount = 0;
        CompletedCount = 0;
        SynchronizedTime = DateTime.Now;

        // Only a TaskDto yields points, and these carry just Id and Name. A TaskReplaceDto sets
        // ReplaceMeter. Any other subtype keeps the default TypeOfTask and leaves Objects null.
        if (t is TaskDto taskDto)
        {
            TypeOfTask = TaskType.GetValues;
            Objects = taskDto.TaskDetails?.Select(point =>
            new TrackPoint
            {
                ObjectId = point.Id,
                Name = point.Name
            }).ToList();
        }
        else if (t is TaskReplaceDto)
            TypeOfTask = TaskType.ReplaceMeter;
    }
    
    public TrackTask(DbTask dbTask)
    {
        TaskId = dbTask.TaskId;
        TaskIdDb = dbTask.DbTaskId;
        TaskName = dbTask.TaskName ?? $"задание ";
        TaskBegin = dbTask.TaskBegin;
        TaskEnd = dbTask.TaskEnd;
        TaskBeginFact = dbTask.TaskBeginFact;
        TaskEndFact = dbTask.TaskEndFact;
        CreatedTime = DateTime.Now;
        SynchronizedTime = DateTime.Now;
        Passed = "";
        Completed = "";
        // Enum.ToObject does not validate, so an undefined stored number still produces a value,
        // and that value takes the replacement branch below.
        TypeOfTask = (TaskType)Enum.ToObject(typeof(TaskType), dbTask.TypeOfTask);
        
        if (TypeOfTask == TaskType.GetValues)
        {
            Objects = dbTask?.Objects?.Select(point =>
            new TrackPoint(point, this)
            {
                ObjectId = point.Id,
                Name = point.Name,
                Meters = point.Meters?.Select<DbMeter, TrackMeterBase>(meter => new TrackMeter(meter)).ToList()
            }).ToList();

            // Guarantees a non-null list for the totals and for callers.
            if(Objects == null)
                Objects = [];
        }
        else
        {
            Objects = dbTask.Objects?.Select(point =>
            new TrackPoint(point, this)
            {
                ObjectId = point.Id,
                Name = point.Name,
                MetersReplace = point.MetersReplace?.Select(meterReplace => new TrackMeterReplace(meterReplace)).ToList()
            }).ToList();

            if(!Objects.IsNullOrEmpty())
            {
                // Takes the highest step across all replacement meters, with meterless points
                // counting as 0. For example, points with steps {1,3} and {2} give 3.
                ReadDataStep = Objects.Max(x =>
                {
                    if (!x.MetersReplace.IsNullOrEmpty())
                    {
                        return x.MetersReplace.Max(m => m.ReadDataStep);
                    }
                    else
                        return 0;
                });
            }
            else
                Objects = [];

            // Null lists become empty so the Any calls in UpdateReadDataStep do not fail.
            foreach (var point in Objects)
            {
                if (point.MetersReplace == null)
                    point.MetersReplace = [];
            }
        }

        if (Objects != null)
        {
            MetersCount = Objects.Sum(p => p.MetersCount);
            PassedCount = Objects.Sum(p => p.PassedCount);
            CompletedCount = Objects.Sum(p => p.CompletedCount);
        }
        // Inclusive check of the current time against the planned window, evaluated once at
        // construction.
        Available = DateTime.Now <= TaskEnd && DateTime.Now >= TaskBegin;
    }
    /// <summary>
    /// For non-GetValues tasks, keeps the largest step below 4 among all replacement meters, or 0
    /// if none is below 4. For example, steps 2, 5 and 3 give 3. This relies on every MetersReplace
    /// being non-null.
    /// </summary>
    public void UpdateReadDataStep()
    {
        if (TypeOfTask != TaskType.GetValues)
        {
            if (Objects != null)
            {
                if(Objects.Any(p => p.MetersReplace.Any(m => m.ReadDataStep < 4)))
                {
                    ReadDataStep = Objects.Where(p => p.MetersReplace.Any(m => m.ReadDataStep < 4))
                                 .Max(x => x.MetersReplace.Where(m => m.ReadDataStep < 4).Max(m => m.ReadDataStep));
                }
                else
                    ReadDataStep = 0;
            }
        }
    }
    /// <summary>
    /// Passed counts meters flagged passed or completed, and Completed counts only completed ones,
    /// so a completed meter is counted in both. Objects and every Meters list must be non-null.
    /// </summary>
    public void UpdateComletedCount()
    {
        PassedCount = Objects.Sum(p => p.Meters.Sum(m => Convert.ToInt32((m.Passed || m.Completed))));
        CompletedCount = Objects.Sum(p => p.Meters.Sum(m => Convert.ToInt32((m.Completed))));
    }
}
