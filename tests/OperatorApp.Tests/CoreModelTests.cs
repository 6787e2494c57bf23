/*
 * Checks DTOs, accounting-period grouping strategies and the TrackMeter reading model by building
 * them directly, without the app host. The unit test switches CurrentCulture to ru-RU, whose
 * decimal separator is a comma. It restores the culture in finally, so the change cannot reach
 * other tests even when an assert fails.
 */
using System.Globalization;
using System.Text;
using DorroVik.Operator.Models.Accounting.Strategy;
using Microsoft.Maui.Controls;
using Operator.Infrastructure.Dto;
using Operator.Infrastructure.Dto.Reporting;
using Operator.Infrastructure.Dto.Reporting.Metadata;
using OperatorApp.Core.Entities;
using OperatorApp.Core.Models;
using OperatorApp.Core.Models.Accounting.Strategy;

namespace OperatorApp.Tests;

public class CoreModelTests
{
    [Fact]
    public void DtosKeepTheirData()
    {
        Assert.False(new ProfileInfoDto().HasPermission("Reports"));
        Assert.Equal("7", new JsonReportListReportEntry(7, "Отчёт").EntryId);
        // Bytes that begin with "%PDF" must resolve to the shared ReportFormat.Pdf instance, which
        // Assert.Same compares by reference.
        Assert.Same(ReportFormat.Pdf, ReportFormat.FindFormatByFilePrefix(Encoding.ASCII.GetBytes("%PDF-1.7\n%")));
    }

    [Fact]
    public void GroupingStrategiesCoverEveryMonth()
    {
        Assert.IsAssignableFrom<IGroupingStrategy>(new GroupingByYear());
        // GroupingByDay applied to 31 January 2020 is expected to yield 12 periods.
        Assert.Equal(12, new GroupingByDay().GetDateAccountingPeriods(new DateTime(2020, 1, 31)).Count());
    }

    [Fact]
    public void MeterReadingsKeepUnitsAndHighlightMissingValues()
    {
        // One tariff value with PrevIdUnits 56. The model must preselect unit index 0, whose ID is
        // "56".
        var meter = new TrackMeter(new DbMeter
        {
            TariffValues = [new DbTrackValue { ParamCode = 1, ParamTypeCode = 72, PrevIdUnits = 56, TariffNumber = 1 }]
        });
        var param = meter.ParamValues.Single();
        Assert.Equal(0, param.UnitSelectedIndex);
        Assert.Equal("56", param.Unit.ID_Units);

        // After UnderScoreNullValues, the empty value's border brush must be fully opaque (alpha
        // 1).
        meter.UnderScoreNullValues();
        Assert.Equal(1f, ((SolidColorBrush)param.Values.Single().ValueBorderColor).Color.Alpha);

        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        try
        {
            param.PrevUnit = new UnitClass { ID_Units = "55", CoeffToBase = "0.001" };
            // Moving from the unit with coefficient "0.001" to the one with "1" must give
            // TransformCoeff 0.001, under the comma culture.
            param.UnitsChanged(new UnitClass { ID_Units = "56", CoeffToBase = "1" });
            Assert.Equal(0.001f, param.Values.Single().TransformCoeff);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
