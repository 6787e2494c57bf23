/*
 * Plain data holders for a meter: MeterDtoBase carries identity, model, serial number, tariff
 * count, parameter codes, properties and per-parameter previous values, and MeterDto adds point,
 * customer, state and, for replacement work, the values and description of the meter to be
 * mounted.
 */
namespace OperatorApp.Core.Dto.TrackTypes;

using Newtonsoft.Json;
using System.Collections.Generic;

public class MeterDtoBase
{
    public int Id { get; set; }

    public string Name { get; set; } = "";

	public string Address { get; set; } = "";

    public string Type { get; set; } = "";

    public string SerialNumber { get; set; } = "";

    public int? TypeId { get; set; } = null;

    public int? ResourceType { get; set; } = null;

	public int TariffCount { get; set; } = 0;

	public IList<int> Params { get; set; } = null;

	public string Comment { get; set; } = null;

	public string ErrorMessage { get; set; }

	public ICollection<TrackParamDto> Values { get; set; }

    public Dictionary<string, string> Properties { get; set; } = null;
}

public class MeterDto : MeterDtoBase
{
    public int IDPoint { get; set; }

    public string CustomerName { get; set; }

	public int? State { get; set; }
	
	/// <summary>
	/// Hides the base Params, so code that reads through a MeterDto reference, such as the DbMeter
	/// constructor, sees this property and not MeterDtoBase.Params.
	/// </summary>
	public IList<int> Params { get; set; }

    public int? ResultState { get; set; } = null;

    public ICollection<TrackParamDto> MountValues { get; set; }

    public MeterMountDto MeterMount { get; set; } = null;
}
