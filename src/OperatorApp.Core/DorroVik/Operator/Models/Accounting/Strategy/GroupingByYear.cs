/*
 * The coarsest zoom level: the period is a calendar year and each bucket is a month, labelled with
 * the lower-case localized month name. The year picker is built from a collection of years and
 * padded up to the current year. PrevStrategy returns null, and NextStrategy moves to the day
 * level.
 */
using OperatorApp.Core;
using OperatorApp.Core.Extensions;
using OperatorApp.Core.Models.Accounting;
using OperatorApp.Core.Models.Accounting.Strategy;
using OperatorApp.Resources;
using Operator.Infrastructure.Enums;

namespace DorroVik.Operator.Models.Accounting.Strategy;

public class GroupingByYear : IGroupingStrategy
{
    public GroupBy GroupBy => GroupBy.Year;
    
    public DateTime GetEndOfPeriodDate(DateTime date)
    {
        return date.EndOfYear();
    }
    
    public DateTime GetEndCurrentDate(DateTime date)
    {
        return date.EndOfMonth();
    }

    public DateTime GetBeginOfPeriodDate(DateTime date)
    {
        return date.BeginningOfYear();
    }

    public string GetTitle(DateTime beginDate)
    {
        return MainResourceFile.AccountingDataTitle;
    }

    public IEnumerable<FormatedPickerDate>? GetDateAccountingPeriods(DateTime date,  ICollection<int>? years = null)
    {
        if (years == null)
        {
            // A null collection gives a null sequence, not an empty one, so callers must check for
            // null.
            return null;
        }
        
        var range = !years.IsNullOrEmpty() 
            ? Enumerable.Range(years.Min() + 1, DateTime.Now.Year - years.Min()).ToList() 
            : [DateTime.Now.Year];

        return years
            .Union(range)
            .Select(year => new FormatedPickerDate(
                new DateTime(year, 1, 1), year.ToString()))
            .OrderBy(d => d.DateTimeItem);
    }

    public IList<DateLabel> GetDateLabels(DateTime beginDate)
    {
        return beginDate.PopulateMonthForYear().Select(dt =>
            new DateLabel(dt, dt.GetLocalizationMonth().ToLower() ?? "")).ToList();
    }

    public IGroupingStrategy NextStrategy()
    {
        return new GroupingByDay();
    }

    public IGroupingStrategy? PrevStrategy()
    {
        return null;
    }
}
