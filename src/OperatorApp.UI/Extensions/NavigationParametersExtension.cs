/*
 * Typed helpers that put values into and read them out of a NavigationParameters bag, so callers
 * never spell the keys themselves. Every key is the string GetDescription yields for a
 * NavigationKey member, so a value written by one Add method is visible only to the readers of
 * that same key. Each key has an Add writer, a Get reader that casts the stored object, and
 * usually a Try reader built on TryGetValue. The accounting begin, end and group-by values can
 * also be written together in one call.
 */
using Operator.Infrastructure.Enums;
using OperatorApp.Core.Extensions;
using OperatorApp.Core.Models;
using OperatorApp.UI.ViewModels;
using static System.Net.Mime.MediaTypeNames;

namespace OperatorApp.UI.Extensions;
public static class NavigationParametersExtension
{
    #region MeterInfo
    /// <summary>
    /// Stores the meter under the MeterInfo key; the Get, OrDefault and Try readers below all read
    /// that same key.
    /// </summary>
    public static void AddMeterInfoParameter(this NavigationParameters pars, BasicMeterInfoViewModel meter) => pars.Add(NavigationKey.MeterInfo.GetDescription(), meter);
    /// <summary>
    /// The direct cast throws InvalidCastException if something other than a
    /// BasicMeterInfoViewModel was stored under this key.
    /// </summary>
    public static BasicMeterInfoViewModel GetMeterInfoParameter(this NavigationParameters pars) => (BasicMeterInfoViewModel)pars[NavigationKey.MeterInfo.GetDescription()];
    /// <summary>
    /// Ignores whether the lookup succeeded and returns whatever TryGetValue assigned to the out
    /// variable, so callers must handle an absent meter themselves.
    /// </summary>
    public static BasicMeterInfoViewModel GetMeterInfoParameterOrDefault(this NavigationParameters pars) { pars.TryGetMeterInfoParameter(out var meter); return meter; }
    public static bool TryGetMeterInfoParameter(this NavigationParameters pars, out BasicMeterInfoViewModel meter) => pars.TryGetValue(NavigationKey.MeterInfo.GetDescription(), out meter);
    #endregion MeterInfo
    #region SelectedMeter
    /// <summary>
    /// Uses the SelectedMeter key, distinct from MeterInfo, so GetMeterInfoParameter does not see a
    /// meter stored here.
    /// </summary>
    public static void AddSelectedMeterParametr(this NavigationParameters pars, BasicMeterInfoViewModel meter) => pars.Add(NavigationKey.SelectedMeter.GetDescription(), meter);
    #endregion SelectedMeter
    #region PreviousPage
    public static void AddPreviousPageParametr(this NavigationParameters pars, string page) => pars.Add(NavigationKey.PreviousPage.GetDescription(), page);
    /// <summary>
    /// A stored non-string value throws InvalidCastException, while a stored null is returned as
    /// null.
    /// </summary>
    public static string GetPreviousPageParametr(this NavigationParameters pars) => (string)pars[NavigationKey.PreviousPage.GetDescription()];
    public static bool TryPreviousPageParametr(this NavigationParameters pars, out string page) => pars.TryGetValue(NavigationKey.PreviousPage.GetDescription(), out page);
    #endregion PreviousPage
    #region ShowMeterList
    public static void AddShowMeterListParameter(this NavigationParameters pars, bool show) => pars.Add(NavigationKey.ShowMeterList.GetDescription(), show);
    /// <summary>
    /// The writer takes a plain bool, but this reader casts to bool?, so a stored null comes back
    /// as null instead of failing, and a stored true comes back as true.
    /// </summary>
    public static bool? GetShowMeterListParameter(this NavigationParameters pars) => (bool?)pars[NavigationKey.ShowMeterList.GetDescription()];
    public static bool TryGetShowMeterListParameter(this NavigationParameters pars, out bool show) => pars.TryGetValue(NavigationKey.ShowMeterList.GetDescription(), out show);
    #endregion ShowMeterList
    #region AccountingBeginDate
    public static void AddAccounctingBeginDateParameter(this NavigationParameters pars, DateTime date) => pars.Add(NavigationKey.AccountingBeginDate.GetDescription(), date);
    /// <summary>
    /// Dates go in as DateTime and come back as DateTime?, which unboxes the stored value; a null
    /// stored under this key reads back as null.
    /// </summary>
    public static DateTime? GetAccounctingBeginDateParameter(this NavigationParameters pars) => (DateTime?)pars[NavigationKey.AccountingBeginDate.GetDescription()];
    public static bool TryGetAccounctingBeginDateParameter(this NavigationParameters pars, out DateTime date) => pars.TryGetValue(NavigationKey.AccountingBeginDate.GetDescription(), out date);
    #endregion AccountingBeginDate
    #region AccountingEndDate
    public static void AddAccounctingEndDateParameter(this NavigationParameters pars, DateTime date) => pars.Add(NavigationKey.AccountingEndDate.GetDescription(), date);
    public static DateTime? GetAccounctingEndDateParameter(this NavigationParameters pars) => (DateTime?)pars[NavigationKey.AccountingEndDate.GetDescription()];
    public static bool TryGetAccounctingEndDateParameter(this NavigationParameters pars, out DateTime date) => pars.TryGetValue(NavigationKey.AccountingEndDate.GetDescription(), out date);
    #endregion AccountingEndDate
    #region AccountingGroupBy
    public static void AddAccounctingGroupByParameter(this NavigationParameters pars, GroupBy groupBy) => pars.Add(NavigationKey.AccountingGroupBy.GetDescription(), groupBy);
    /// <summary>
    /// Unboxes straight to GroupBy, so a null stored under this key throws NullReferenceException.
    /// </summary>
    public static GroupBy GetAccounctingGroupByParameter(this NavigationParameters pars) => (GroupBy)pars[NavigationKey.AccountingGroupBy.GetDescription()];
    public static bool TryGetAccounctingGroupByParameter(this NavigationParameters pars, out GroupBy groupBy) => pars.TryGetValue(NavigationKey.AccountingGroupBy.GetDescription(), out groupBy);
    #endregion AccountingGroupBy
    #region AccoountingParameters
    /// <summary>
    /// Writes under the same three keys the single-value methods use, so the individual Get and Try
    /// readers return these values.
    /// </summary>
    public static void AddAccounctingParameters(this NavigationParameters pars, DateTime beginDateTime, DateTime endDateTime, GroupBy groupBy)
    {
        pars.Add(NavigationKey.AccountingBeginDate.GetDescription(), beginDateTime);
        pars.Add(NavigationKey.AccountingEndDate.GetDescription(), endDateTime);
        pars.Add(NavigationKey.AccountingGroupBy.GetDescription(), groupBy);
    }
    #endregion AccoountingParameters
    #region AccountingSingleRate
    /// <summary>
    /// Accepts null, so a caller can pass an absent rate; the reader then returns null rather than
    /// throwing, because it casts to long?.
    /// </summary>
    public static void AddAccounctingSingleRateParameter(this NavigationParameters pars, long? singleRate) => pars.Add(NavigationKey.AccountingSingleRate.GetDescription(), singleRate);
    public static long? GetAccounctingSingleRateParameter(this NavigationParameters pars) => (long?)pars[NavigationKey.AccountingSingleRate.GetDescription()];
    public static bool TryGetAccounctingSingleRateParameter(this NavigationParameters pars, out long? singleRate) => pars.TryGetValue(NavigationKey.AccountingSingleRate.GetDescription(), out singleRate);
    #endregion AccountingSingleRate
    #region AccountingShowTable
    public static void AddAccounctingShowTableParameter(this NavigationParameters pars, bool showTable) => pars.Add(NavigationKey.AccountingShowTable.GetDescription(), showTable);
    /// <summary>
    /// Unlike the ShowMeterList reader, this casts to non-nullable bool, so a stored null throws
    /// NullReferenceException on unboxing.
    /// </summary>
    public static bool GetAccounctingShowTableParameter(this NavigationParameters pars) => (bool)pars[NavigationKey.AccountingShowTable.GetDescription()];
    public static bool TryGetAccounctingShowTableParameter(this NavigationParameters pars, out bool showTable) => pars.TryGetValue(NavigationKey.AccountingShowTable.GetDescription(), out showTable);
    #endregion AccountingShowTable
    #region AccountingShowChart
    public static void AddAccounctingShowChartParameter(this NavigationParameters pars, bool showChart) => pars.Add(NavigationKey.AccountingShowChart.GetDescription(), showChart);
    /// <summary>
    /// Uses the same strict unboxing as the table flag: only a boxed bool under this key reads
    /// back.
    /// </summary>
    public static bool GetAccounctingShowChartParameter(this NavigationParameters pars) => (bool)pars[NavigationKey.AccountingShowChart.GetDescription()];
    public static bool TryGetAccounctingShowChartParameter(this NavigationParameters pars, out bool showChart) => pars.TryGetValue(NavigationKey.AccountingShowChart.GetDescription(), out showChart);
    #endregion AccountingShowChart
    #region CallBackParameters
    /// <summary>
    /// The callback dictionary is keyed by NavigationKey values themselves, not their description
    /// strings, so its entries are looked up with the enum members directly.
    /// </summary>
    public static void AddCallBackParameter(this NavigationParameters pars, Dictionary<NavigationKey, object> callBackPars) => pars.Add(NavigationKey.CallBackPars.GetDescription(), callBackPars);
    public static Dictionary<NavigationKey, object> GetCallBackParameters(this NavigationParameters pars) => (Dictionary<NavigationKey, object>)pars[NavigationKey.CallBackPars.GetDescription()];
    public static bool TryGetCallBackParameter(this NavigationParameters pars, out Dictionary<NavigationKey, object> callBackPars) => pars.TryGetValue(NavigationKey.CallBackPars.GetDescription(), out callBackPars);
    #endregion CallBackParameters
    #region AccountingCurrentMonthConsumpt
    public static void AddAccountingCurrentMonthConsumptParameter(this NavigationParameters pars, double accountingCurrentMonthConsumpt) => pars.Add(NavigationKey.AccountingCurrentMonthConsumpt.GetDescription(), accountingCurrentMonthConsumpt);
    /// <summary>
    /// Unboxes to exactly double; a value stored here as another numeric type, say an int 5, throws
    /// InvalidCastException instead of becoming 5.0. Writing through the Add method, which takes a
    /// double, avoids this.
    /// </summary>
    public static double GetAccountingCurrentMonthConsumptParameters(this NavigationParameters pars) => (double)pars[NavigationKey.AccountingCurrentMonthConsumpt.GetDescription()];
    public static bool TryGetAccountingCurrentMonthConsumptParameter(this NavigationParameters pars, out double accountingCurrentMonthConsumpt) => pars.TryGetValue(NavigationKey.AccountingCurrentMonthConsumpt.GetDescription(), out accountingCurrentMonthConsumpt);
    #endregion AccountingCurrentMonthConsumpt
    #region AccountingTotalConsumpt
    public static void AddAccountingTotalConsumptParameter(this NavigationParameters pars, double accountingTotalConsumpt) => pars.Add(NavigationKey.AccountingTotalConsumpt.GetDescription(), accountingTotalConsumpt);
    /// <summary>
    /// Follows the same exact-double unboxing rule as the current-month reader.
    /// </summary>
    public static double GetAccountingTotalConsumptParameters(this NavigationParameters pars) => (double)pars[NavigationKey.AccountingTotalConsumpt.GetDescription()];
    public static bool TryGetAccountingTotalConsumptParameter(this NavigationParameters pars, out double accountingTotalConsumpt) => pars.TryGetValue(NavigationKey.AccountingTotalConsumpt.GetDescription(), out accountingTotalConsumpt);
    #endregion AccountingTotalConsumpt
}
