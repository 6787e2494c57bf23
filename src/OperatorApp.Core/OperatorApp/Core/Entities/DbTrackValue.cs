/*
 * One parameter-and-tariff reading of an ordinary meter: the previous value, date, consumption and
 * units from the DTO, then the new value, date and units once recorded.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using System;

public class DbTrackValue
{
	public int DbTrackValueId { get; set; }

	public int TariffNumber { get; set; }

	public string TariffName { get; set; }

	public int DataType { get; set; }

	public int ParamCode { get; set; }

	public int ParamTypeCode { get; set; }

	public string ParamTypeName { get; set; }

	public DateTime DateValue { get; set; }

	public int? PrevIdUnits { get; set; }

	public int IdUnits { get; set; }

	public double? Value { get; set; }

	public DateTime? PrevDateValue { get; set; }

	public double? PrevValue { get; set; }

	public double? PrevConsumption { get; set; }

	public bool Synchronized { get; set; }

	public DbMeter Meter { get; set; }

    public DbTrackValue()
    { }

	/// <summary>
	/// Fills the previous-reading fields from the DTOs and fixes DataType at 3, leaving
	/// ParamTypeCode, DateValue, Value and IdUnits at defaults; the DbMeter constructor builds its
	/// rows with an initializer instead, which does set ParamTypeCode.
	/// </summary>
	public DbTrackValue(DbMeter meter, TrackParamDto paramDto, TrackValueDto valueDto)
	{
        Meter = meter;
        TariffNumber = valueDto.TariffNumber;
        TariffName = valueDto.TariffName;
        DataType = 3;
        ParamCode = paramDto.ParamId;
		ParamTypeName = paramDto.ParamName;
        PrevDateValue = valueDto.PrevDate;
        PrevValue = valueDto.PrevValue;
        PrevConsumption = valueDto.PrevConsumption;
		PrevIdUnits = paramDto.PrevIdUnits;
    }
}
