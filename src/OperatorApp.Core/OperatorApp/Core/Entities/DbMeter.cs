/*
 * Keeps a meter job locally: a meter is built either from a MeterDto, copying identity, parameter
 * codes, previous tariff values and properties, or from a MeterMountDto for a meter being
 * installed. The Update methods later copy results from a TrackMeter onto it, matching stored
 * tariff values by parameter code and tariff number. UpdateMeterRemove and UpdateMeterInstall also
 * copy the data-correct flag, and the install variant writes communication settings into
 * Properties.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using Models;
using System;
using System.Collections.Generic;
using System.Linq;

public class DbMeter : DbMeterBase
{
    public int DbMeterId { get; set; }

    public string ModelName { get; set; }

    public string SerialNum { get; set; }

    public int? ResourceType { get; set; }

    public int TariffCount { get; set; }

    public string ParamTypes { get; set; }

    public bool MeterStatus { get; set; }

    public bool SealStatus { get; set; }

    public AccessTypes MeterAccess { get; set; }

    public bool IsDataCorrect { get; set; }

    public bool NoPossibleEntry { get; set; }

    public bool AccessDeniedCustomer { get; set; }

    public bool AccessDeniedObjective { get; set; }

    public bool IgnoreWarnings { get; set; }

    public bool Passed { get; set; }

    public bool Completed { get; set; }

    public string Comment { get; set; }

    public string EnterComment { get; set; }

    /// <summary>
    /// Set only by the mount constructor; the MeterDto constructor leaves it at 0.
    /// </summary>
    public int canReadCurrents { get; set; }

    public List<DbProperty> Properties { get; set; }

    public List<DbTrackValue> TariffValues { get; set; }

    public DbMeter()
    { }

    /// <summary>
    /// With loadValues false no tariff rows are built and TariffValues stays null; DbMeterReplace
    /// does this for the removed meter.
    /// </summary>
    public DbMeter(MeterDto meter, bool loadValues = true)
    {
        MeterId = meter.Id;
        Name = meter.Name;
        Address = meter.Address;
        Comment = meter.Comment;
        ModelName = meter.Type;
        SerialNum = meter.SerialNumber;
        ResourceType = meter.ResourceType;
        IsDataCorrect = true;

        // Parameter codes are kept as one semicolon-joined string, so [1, 5, 7] becomes "1;5;7";
        // with null Params, ParamTypes stays null.
        if (meter.Params != null)
        {
            ParamTypes = string.Join(";", meter.Params);
        }

        if (loadValues && meter.Values != null)
        {
            // Flattens each parameter's values into one row per parameter and tariff: a parameter
            // with tariffs 1 and 2 gives two rows sharing ParamCode, type and previous units but
            // each with its own previous date, value and consumption.
            TariffValues = meter.Values.SelectMany(
                paramValueDto => paramValueDto.Values,
                (paramDto, valueDto) => new DbTrackValue
                {
                    ParamCode = paramDto.ParamId,
                    ParamTypeCode = paramDto.ParamTypeId,
                    ParamTypeName = paramDto.ParamName,
                    PrevDateValue = valueDto.PrevDate,
                    PrevValue = valueDto.PrevValue,
                    PrevConsumption = valueDto.PrevConsumption,
                    TariffNumber = valueDto.TariffNumber,
                    TariffName = valueDto.TariffName,
                    PrevIdUnits = paramDto.PrevIdUnits
                }).ToList();
        }

        // Properties is never null after this constructor, since a null dictionary yields an empty
        // list, which lets the customer entry below be added.
        Properties = meter.Properties?.Select(pDto => new DbProperty
        {
            PropertyType = DbPropertyType.CommonProp,
            PropertyName = pDto.Key,
            PropertyValue = pDto.Value,
            ParentId = meter.Id
        }).ToList() ?? new List<DbProperty>();

        if (!string.IsNullOrEmpty(meter.CustomerName))
        {
            Properties.Add(new DbProperty
            {
                PropertyType = DbPropertyType.CommonProp,
                PropertyName = "Потребитель",
                PropertyValue = meter.CustomerName,
                ParentId = meter.Id
            });
        }
    }

    public DbMeter(MeterMountDto meter)
    {
        ModelName = meter.Type;
        SerialNum = meter.SerialNumber;
        canReadCurrents = meter.CanReadCurrents;
        IsDataCorrect = true;
        Properties = new List<DbProperty>();
    }

    /// <summary>
    /// Only a stored row whose ParamCode and TariffNumber both match an incoming value is changed,
    /// and only the first such row; incoming values with no match are dropped and no rows are
    /// added, so TariffValues must be a list whenever ParamValues has values.
    /// </summary>
    public void UpdateMeter(TrackMeter meter)
    {
        Completed = meter.Completed;
        Passed = meter.Passed;

        NoPossibleEntry = meter.NoPossibleEntry;
        AccessDeniedCustomer = meter.AccessDeniedCustomer;
        AccessDeniedObjective = meter.AccessDeniedObjective;

        SealStatus = meter.SealStatus;
        MeterStatus = meter.MeterStatus;

        Comment = meter.Comment;

        meter.ParamValues?.ForEach(pv =>
        {
            pv.Values.ForEach(v =>
            {
                var tariffValue = TariffValues.FirstOrDefault(val => val.ParamCode == pv.ParamCode && val.TariffNumber == v.TariffNumber);
                if (tariffValue != null)
                {
                    tariffValue.DateValue = v.DateValue;
                    tariffValue.Value = v.Value;
                    // Convert.ToInt32 throws if the unit's ID cannot be turned into an int.
                    tariffValue.IdUnits = Convert.ToInt32(pv.Unit.ID_Units);
                }
            });
        });
    }

    public void UpdateMeterRemove(TrackMeter meter)
    {
        UpdateMeter(meter);
        IsDataCorrect = meter.IsDataCorrect;
    }

    public void UpdateMeterInstall(TrackMeter meter)
    {
        UpdateMeter(meter);
        IsDataCorrect = meter.IsDataCorrect;

        // A DbMeter made by the parameterless constructor can have null Properties, so a list is
        // created before the communication properties are set.
        if (Properties == null)
        {
            Properties = new List<DbProperty>();
        }

        PropertyExt.SetPropValue(Properties, PropertyTypeCodes.CommunicationType, "Тип связи", meter.Communication.CommunicationType.Name);
        PropertyExt.SetPropValue(Properties, PropertyTypeCodes.IPAddress, string.Empty, meter.Communication.IPAddress);

        // The port is written only when the type name is not exactly "HTTP"; for HTTP any port
        // already stored keeps its old value.
        if (meter.Communication.CommunicationType.Name != "HTTP")
        {
            PropertyExt.SetPropValue(Properties, PropertyTypeCodes.IPPort, string.Empty, meter.Communication.IPPort.ToString());
        }

    }
}
