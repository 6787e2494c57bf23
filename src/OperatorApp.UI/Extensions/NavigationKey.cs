/*
 * Lists named keys, each tagged with a DescriptionAttribute that gives its string form. Most
 * strings are the member name in camel case. MeterInfo keeps its capital, PreviousPage maps to
 * prevPage and DestinationPage maps to destPage, so code reading the attribute gets those texts
 * rather than the member names.
 */
using System.ComponentModel;

namespace OperatorApp.UI.Extensions
{
    public enum NavigationKey
    {
        [Description("MeterInfo")]
        MeterInfo,

        [Description("selectedMeter")]
        SelectedMeter,

        [Description("prevPage")]
        PreviousPage,

        [Description("destPage")]
        DestinationPage,

        [Description("showMeterList")]
        ShowMeterList,

        [Description("accountingBeginDate")]
        AccountingBeginDate,

        [Description("accountingEndDate")]
        AccountingEndDate,

        [Description("accountingGroupBy")]
        AccountingGroupBy,

        [Description("accountingSingleRate")]
        AccountingSingleRate,

        [Description("accountingShowTable")]
        AccountingShowTable,

        [Description("accountingShowChart")]
        AccountingShowChart,

        [Description("callBackPars")]
        CallBackPars,


        [Description("accountingCurrentMonthConsumpt")]
        AccountingCurrentMonthConsumpt,

        [Description("accountingTotalConsumpt")]
        AccountingTotalConsumpt

    }
}
