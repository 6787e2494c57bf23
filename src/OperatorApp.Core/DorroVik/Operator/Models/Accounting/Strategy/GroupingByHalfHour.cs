/*
 * The finest zoom level: the viewed period is one day and each bucket covers 30 minutes, labelled
 * in HH:mm. The picker offers the days of the date's month that are not in the future.
 * NextStrategy returns null, so no finer level follows, and PrevStrategy goes back to the day
 * level.
 */
using OperatorApp.Core.Extensions;
using OperatorApp.Core.Models.Accounting;
using OperatorApp.Core.Models.Accounting.Strategy;
using Operator.Infrastructure.Enums;

namespace DorroVik.Operator.Models.Accounting.Strategy;

public class GroupingByHalfHour : IGroupingStrategy
{
    public GroupBy GroupBy => GroupBy.HalfAnHour;

    public DateTime GetEndOfPeriodDate(DateTime date)
    {
        return date.EndOfDay();
    }
    
    public DateTime GetEndCurrentDate(DateTime date)
    {
        // Unlike the coarser levels, this adds 30 minutes instead of snapping to a boundary, so
        // the date must already be a slot start; for example 10:30 gives 11:00.
        return date.AddMinutes(30);
    }

    public DateTime GetBeginOfPeriodDate(DateTime date)
    {
        return date.BeginningOfDay();
    }

    public string GetTitle(DateTime beginDate)
    {
        // The title names the year and month because the period is a single day within that month.
        return $"{beginDate.Year}, {beginDate.GetLocalizationMonth()}";
    }

    public IEnumerable<FormatedPickerDate> GetDateAccountingPeriods(DateTime date,  ICollection<int>? years = null)
    {
        return date.PopulateDaysForMonth()
            .Where(d => !d.InFuture())
            .Select(dt => new FormatedPickerDate(dt, $"{dt.Day:D2}, {dt.DayOfTheWeekLocalized()}"));
    }

    public IList<DateLabel> GetDateLabels(DateTime beginDate)
    {
        return beginDate.PopulateTimeSpan(GroupBy.HalfAnHour).Select(dt =>
            new DateLabel(dt, dt.ToString("HH:mm"))).ToList();
    }

    public IGroupingStrategy? NextStrategy()
    {
        // Null marks the end of the chain, so callers moving to a finer level must check for it.
        return null;
    }

    public IGroupingStrategy PrevStrategy()
    {
        return new GroupingByDay();
    }
}
