/*
 * One parameter-and-tariff row of a replacement: the old meter's previous reading, date and
 * consumption, then its final reading and the new meter's reading.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using System;

public class DbReplaceValue
{
    public int Id { get; set; }

    public int TariffNumber { get; set; }

    public string TariffName { get; set; }

    public int DataType { get; set; }

    public int ParamCode { get; set; }

    public int ParamType { get; set; }

    public string ParamName { get; set; }

    public DateTime DateValue { get; set; }

    public DateTime? OldMeterPrevDateValue { get; set; }

    public double? OldMeterPrevValue { get; set; }

    public double? OldMeterPrevConsumption { get; set; }

    public double? OldMeterValue { get; set; }

    /// <summary>
    /// DbMeterReplace starts this at 0, so an untouched row holds a number rather than null.
    /// </summary>
    public double? NewMeterValue { get; set; }

    public DbMeterReplace Meter { get; set; }

    public DbReplaceValue()
    { }
}
