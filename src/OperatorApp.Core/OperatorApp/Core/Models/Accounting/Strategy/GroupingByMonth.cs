/*
 * Grouping strategy that splits a year into months: the period runs from the year's first to its
 * last tick, each month becomes a lowercased label, and the picker offers whole years. It has no
 * previous strategy and hands over to GroupingByDay as the next one.
 */
using OperatorApp.Core.Extensions;
using Operator.Infrastructure.Enums;
using OperatorApp.Resources;
using DorroVik.Operator.Models.Accounting;
using DorroVik.Operator.Models.Accounting.Strategy;

namespace OperatorApp.Core.Models.Accounting.Strategy
{
    public class GroupingByMonth : IGroupingStrategy
    {
        public GroupBy GroupBy => GroupBy.Month;

        public DateTime GetEndOfPeriodDate(DateTime date) => date.EndOfYear();
        public DateTime GetEndCurrentDate(DateTime date) => date.EndOfMonth();
        public DateTime GetBeginOfPeriodDate(DateTime date) => date.BeginningOfYear();

        public string GetTitle(DateTime beginDate) => MainResourceFile.AccountingDataTitle;//For localize

        public IEnumerable<FormatedPickerDate>? GetDateAccountingPeriods(DateTime date, ICollection<int>? years = null)
        {
            if(years == null)
            {
                return null;
            }
            // With years {2021, 2023} in 2024, the minimum is 2021, so this is Range(2022, 3) =
            // 2022, 2023, 2024; after Union the picker lists every year from the earliest through
            // the current one once, sorted by date.
            var defaultYears = !years.IsNullOrEmpty() ? Enumerable.Range(years.Min() + 1, (DateTime.Now.Year - years.Min())).ToList() : new List<int> { DateTime.Now.Year };
            return years.Union(defaultYears).Select(year => new FormatedPickerDate(new DateTime(year, 1, 1), itemName: $"{year}")).OrderBy(d => d.DateTimeItem);
        }

        public IList<DateLabel> GetDateLabels(DateTime beginDate)
        {
            return beginDate.PopulateMonthForYear().Select(dt => new DateLabel(dt, $"{dt.GetLocalizationMonth()}".ToLower())).ToList();
        }

        public IGroupingStrategy NextStrategy()
        {
            return new GroupingByDay();
        }

        public IGroupingStrategy PrevStrategy() => null;
    }
}
