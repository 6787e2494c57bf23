/*
 * Describes the day zoom level of an accounting chart. The viewed period runs from the start to
 * the end of the month that contains a date, and each bucket covers one day. The picker offers the
 * months of that date's year, and NextStrategy and PrevStrategy link this level to the half-hour
 * and month levels.
 */
using OperatorApp.Core.Extensions;
using OperatorApp.Core.Models.Accounting;
using OperatorApp.Core.Models.Accounting.Strategy;
using OperatorApp.Resources;
using Operator.Infrastructure.Enums;

namespace DorroVik.Operator.Models.Accounting.Strategy;

public class GroupingByDay : IGroupingStrategy
{
    public GroupBy GroupBy => GroupBy.Day;

    public DateTime GetEndOfPeriodDate(DateTime date)
    {
        // A day bucket sits inside a month-long period, so the period end is the month end and not
        // the day end.
        return date.EndOfMonth();
    }
    
    public DateTime GetEndCurrentDate(DateTime date)
    {
        return date.EndOfDay();
    }

    public DateTime GetBeginOfPeriodDate(DateTime date)
    {
        return date.BeginningOfMonth();
    }

    public string GetTitle(DateTime beginDate)
    {
        return MainResourceFile.ForMonths;
    }

    public IEnumerable<FormatedPickerDate> GetDateAccountingPeriods(DateTime date,  ICollection<int>? years = null)
    {
        // Picker entries come from the month dates of the given date's year, with dates for which
        // InFuture is true removed; each caption is the year followed by the localized month name.
        return date.PopulateMonthForYear()
            .Where(d => !d.InFuture())
            .Select(dt => new FormatedPickerDate(dt, $"{dt.Year}, {dt.GetLocalizationMonth()}"));
    }

    public IGroupingStrategy NextStrategy()
    {
        return new GroupingByHalfHour();
    }

    public IGroupingStrategy? PrevStrategy()
    {
        return new GroupingByMonth();
    }

    public IList<DateLabel> GetDateLabels(DateTime beginDate)
    {
        return beginDate.PopulateDaysForMonth().Select(dt =>
            new DateLabel(dt, $"{dt.AbbreviatedDayOfTheWeekLocalized(),-5}{dt.Day:D2}")).ToList();
    }
}
