/*
 * Date arithmetic for one GroupBy period size: period start and end, titles, labels and picker
 * periods. NextStrategy and PrevStrategy return the strategies on either side, and the years
 * argument of GetDateAccountingPeriods defaults to null.
 */
using System;
using System.Collections.Generic;
using Operator.Infrastructure.Enums;
using DorroVik.Operator.Models.Accounting;

namespace OperatorApp.Core.Models.Accounting.Strategy
{
    public interface IGroupingStrategy
    {
        GroupBy GroupBy { get; }

        DateTime GetEndOfPeriodDate(DateTime date);

        DateTime GetEndCurrentDate(DateTime date);

        DateTime GetBeginOfPeriodDate(DateTime date);

        IGroupingStrategy NextStrategy();

        IGroupingStrategy PrevStrategy();

        string GetTitle(DateTime beginDate);

        IEnumerable<FormatedPickerDate> GetDateAccountingPeriods(DateTime date, ICollection<int> years = null);

        IList<DateLabel> GetDateLabels(DateTime beginDate);
    }
}
