/*
 * Builds a locally stored task from a task DTO, stamping creation and synchronization times with
 * the local clock and zeroing the counters. For value-reading tasks each detail point becomes a
 * DbPoint with ordinary meters; for any other type, points become DbPoints with replacement
 * meters.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using Operator.Infrastructure.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

public class DbTask
{
    public int DbTaskId { get; set; }

    public int TaskId { get; set; }

	public int TypeOfTask { get; set; }

	public string TaskName { get; set; }

    public DateTime TaskBegin { get; set; }

    public DateTime TaskEnd { get; set; }

    public DateTime TaskBeginFact { get; set; }

    public DateTime TaskEndFact { get; set; }

    public DateTime CreatedTime { get; set; }

    public DateTime SynchronizedTime { get; set; }

	public int PassedCount { get; set; }

	public int CompletedCount { get; set; }

	public int CalcBackground { get; set; }

	public List<DbPoint> Objects { get; set; }


    public DbTask()
    { }

    public DbTask(TaskDtoBase t)
    {
        TaskId = t.Id;
        // A null name is replaced by a fixed prefix followed by the id, so id 42 ends in "42" and
        // the task always has a name.
        TaskName = t.Name ?? ("задание " + t.Id);
        TaskBegin = t.From;
        TaskEnd = t.To;
        TaskBeginFact = t.TaskBeginFact;
        TaskEndFact = t.TaskEndFact;

        CreatedTime = DateTime.Now;

        PassedCount = 0;
        CompletedCount = 0;

        SynchronizedTime = DateTime.Now;

        TypeOfTask = t.TaskType;

        // Both branches read TaskDetails through this cast, so t must really be a TaskDto.
        var taskDto = t as TaskDto;
        if (t.TaskType == (int)TaskType.GetValues)
        {
            Objects = taskDto.TaskDetails?.Select(point => new DbPoint
            {
                ObjectId = point.Id,
                Name = point.Name,
                Meters = point.Meters.Select(
                    meter => new DbMeter(meter)).ToList()
            }).ToList();
        }
        else
        {
            // Meters whose ResultState is 99 are left out and a point whose meters all have it is
            // dropped; a null ResultState counts as not 99, so that meter is kept.
            Objects = taskDto.TaskDetails?
                .Where(td => td.Meters.Any(m => m.ResultState != 99)).Select(point => new DbPoint
            {
                ObjectId = point.Id,
                Name = point.Name,
                isMeterCommunication = point.IsMeterCommunication,
                MetersReplace = point.Meters
                    .Where(m => m.ResultState != 99)
                    .Select(meter => new DbMeterReplace(meter)).ToList()
            }).ToList();
        }
    }
}
