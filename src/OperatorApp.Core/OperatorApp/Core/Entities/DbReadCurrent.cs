/*
 * A stored current reading for one parameter and tariff of a meter.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using System;

public class DbReadCurrent
{
	public int Id { get; set; }

	public int DataType { get; set; }

	public int ParamCode { get; set; }

	public int ParamTypeCode { get; set; }

	public DateTime DateValue { get; set; }

	public int TariffNumber { get; set; }

	public string TariffName { get; set; }

	public double? Value { get; set; }

	public DbMeter Meter { get; set; }

	public DbReadCurrent()
    { }

	/// <summary>
	/// Copies only the meter, tariff and parameter code and fixes DataType at 3; ParamTypeCode,
	/// DateValue and Value keep their defaults.
	/// </summary>
	public DbReadCurrent(DbMeter meter, TrackParamDto paramDto, TrackValueDto valueDto)
	{
		Meter = meter;
		TariffNumber = valueDto.TariffNumber;
		TariffName = valueDto.TariffName;
        DataType = 3;
		ParamCode = paramDto.ParamId;
    }
}
