/*
 * Builds a bindable meter model from a stored DbMeter record. The constructor copies the record's
 * fields and resolves a readable resource type name from a static reference list, which is
 * deserialized from an embedded resource. It then groups the tariff readings into one ParamValue
 * per parameter code, in a fixed order, with unit choice lists for certain parameter types. Common
 * properties become TrackProperty items, and the full property list goes to Communication.
 * UnderScoreNullValues later flags readings that are still empty.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using OperatorApp.Core.Entities;
using OperatorApp.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OperatorApp.Core.Models;

public class TrackMeter : TrackMeterBase
{
    public string Address { get; set; }
    public string ModelName { get; set; }
    public string SerialNum { get; set; }
    public int TariffCount { get; set; }
    public int? ResourceType { get; set; }
    public string ResourceTypeName { get; set; }

    public string ParamTypes { get; set; }
    public List<int> ParamsList { get; set; }

    public int ConnectionType { get; set; }
    private string _connectionAddress;
    /// <summary>
    /// ConnectionAddress, MeterStatus, both access flags and IgnoreWarnings go through SetProperty
    /// so that bound views see their changes; the plain auto-properties raise no change
    /// notification.
    /// </summary>
    public string ConnectionAddress { get => _connectionAddress; set => SetProperty(ref _connectionAddress, value); }

    private bool _meterStatus;
    public bool MeterStatus { get => _meterStatus; set => SetProperty(ref _meterStatus, value); }

    public bool SealStatus { get; set; }

    public AccessTypes MeterAccess { get; set; }
    public bool IsDataCorrect { get; set; }

    private bool _accessDeniedCustomer;
    public bool AccessDeniedCustomer { get => _accessDeniedCustomer; set => SetProperty(ref _accessDeniedCustomer, value); }

    private bool _accessDeniedObjective;
    public bool AccessDeniedObjective { get => _accessDeniedObjective; set => SetProperty(ref _accessDeniedObjective, value); }

    private bool _ignoreWarnings;
    public bool IgnoreWarnings { get => _ignoreWarnings; set => SetProperty(ref _ignoreWarnings, value); }

    //нет возможности проникнуть
    public bool NoPossibleEntry { get; set; }
    public int CanReadCurrents { get; set; }
    //средства связи и передачи информации
    public MeterCommunication Communication { get; set; }    

    /// <summary>
    /// Keys are ParamTypeCode values; a reading shows its tariff only when its type code is one of
    /// these four keys.
    /// </summary>
    public static Dictionary<int, string> ParamTypeList = new() { 
        { 2, "Активная энергия отдача [кВт·ч]" }, 
        { 4, "Активная энергия прием [кВт·ч]" }, 
        { 6, "Реактивная энергия отдача [квар·ч]" }, 
        { 8, "Реактивная энергия прием [квар·ч]" }, 
    };

    public static string[] TariffNames = { "Общий тариф", "Дневной тариф", "Ночной тариф", "Пиковый тариф" };

    /// <summary>
    /// Список тарифов с расчитанными данными
    /// </summary>
    private List<ParamValue> _paramValues;
    public List<ParamValue> ParamValues { get => _paramValues; set => SetProperty(ref _paramValues, value); }

    /// <summary>
    /// Справочник типов ресурсов
    /// </summary>
    public static IList<ResourceTypeClass> ResourceRef = JsonConvert.DeserializeObject<List<ResourceTypeClass>>(FilesResource.ResourcesReference);

    public TrackMeter()
    {
    }

    public TrackMeter(DbMeter meter)
    {

        DbMeterId = meter.DbMeterId;
        MeterId = meter.MeterId;
        Name = meter.Name;
        Address = meter.Address;
        TariffCount = meter.TariffCount;
        Comment = meter.Comment;
        ModelName = meter.ModelName;
        SerialNum = meter.SerialNum;
        ResourceType = meter.ResourceType;
        // If ResourceType is null or matches no Code in ResourceRef, the name falls back to "не
        // определено"; a matched name is lowercased.
        ResourceTypeName = ResourceRef.FirstOrDefault(u => u.Code == ResourceType)?.Name.ToLower() ?? "не определено";
        IsDataCorrect = meter.IsDataCorrect;
        AccessDeniedCustomer = meter.AccessDeniedCustomer;
        AccessDeniedObjective = meter.AccessDeniedObjective;
        SealStatus = meter.SealStatus;
        NoPossibleEntry = meter.NoPossibleEntry;
        CanReadCurrents = meter.canReadCurrents;
        Completed = meter.Completed;
        Passed = meter.Passed;
        Sended = meter.Sended;
        // A string such as "2;4" becomes [2, 4] and a null string leaves the list null; an empty
        // or non-numeric segment makes int.Parse throw, so construction fails.
        ParamsList = meter.ParamTypes?.Split(';').Select(p => int.Parse(p)).ToList();

        ParamValues = new List<ParamValue>();
        var unitCodes = new string[] { };
        if (ResourceType == 5)
        {
            unitCodes = new string[] { "56", "60", "55" };
        }

        // Readings with type codes 4, 2, 8 and 6 come in that order; any other code gets index -1
        // from IndexOf and so sorts before all of them.
        var paramSort = new int[] { 4, 2, 8, 6 };

        if (meter.TariffValues != null)
        {
            // Within one type, tariff numbers ascend and tariff 0 is mapped to 1000 to put it
            // last, so tariffs 0, 1, 2 come out as 1, 2, 0.
            meter.TariffValues.OrderBy(dbValue => Array.IndexOf(paramSort, dbValue.ParamTypeCode))
                .ThenBy(dbvalue => dbvalue.TariffNumber == 0 ? 1000 : dbvalue.TariffNumber)
                .ForEach(dbValue =>
            {
                // Readings that share a ParamCode collect under one ParamValue, so only the first
                // reading after sorting decides its name, previous unit and unit options.
                var value = ParamValues.FirstOrDefault(pv => pv.ParamCode == dbValue.ParamCode);
                if (value == null)
                {
                    // Type codes 72, 555 and 247 get three-unit choice lists; every other code
                    // gets only its own previous unit, which leaves ManyUnits false.
                    if (dbValue.ParamTypeCode == 72 || dbValue.ParamTypeCode == 555)
                        unitCodes = ["56", "60", "55"];
                    else if (dbValue.ParamTypeCode == 247)
                        unitCodes = ["101", "102", "103"];
                    else
                        unitCodes = [dbValue.PrevIdUnits.ToString()];

                    // PrevUnit and Unit both start from the same lookup of the previous unit id
                    // and are null when UnitsReference has no such id.
                    value = new ParamValue
                    {
                        ParamCode = dbValue.ParamCode,
                        ParamName = dbValue.ParamTypeName,
                        ManyUnits = unitCodes.Length > 1,
                        PrevUnit = ParamValue.UnitsReference.FirstOrDefault(u => u.ID_Units == dbValue.PrevIdUnits.ToString()),
                        Unit = ParamValue.UnitsReference.FirstOrDefault(u => u.ID_Units == dbValue.PrevIdUnits.ToString()),
                        Values = new List<TariffValue>()
                    };
                    ParamValues.Add(value);

                    if (unitCodes.Length > 1)
                    {
                        // A code missing from UnitsReference becomes a null entry, which keeps
                        // list positions aligned with unitCodes for the selected index.
                        value.UnitsList = unitCodes.Select(code => ParamValue.UnitsReference.FirstOrDefault(x => x.ID_Units == code)).ToList();
                        try
                        {
                            // An index of -1, when the previous unit is not among the choices,
                            // falls back to the second unit. For example, a previous unit of "55"
                            // in ["56","60","55"] selects index 2, while "56" selects index 0.
                            var idx = Array.IndexOf(unitCodes, dbValue.PrevIdUnits.ToString());
                            value.UnitSelectedIndex = idx >= 0 ? idx : 1;
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // Each stored reading becomes a TariffValue linked back to its group through
                // Parent.
                var trackValue = new TariffValue(dbValue)
                {
                    Parent = value,
                    TariffVisible = ParamTypeList.ContainsKey(dbValue.ParamTypeCode)
                };
                value.Values.Add(trackValue);
                // The previous-unit marker appears only when a previous value exists and the
                // parameter offers a choice of units.
                trackValue.PrevUnitVisible = trackValue.PrevValue != null && value.ManyUnits;
            });
        }

        // Only properties of type CommonProp become TrackProperty items, while Communication below receives
        // the full unfiltered list.
        Properties = meter.Properties?.Where(p => p.PropertyType == DbPropertyType.CommonProp).Select(dbProperty => new TrackProperty(dbProperty)).ToList();

        Communication = new(meter.Properties);
    }

    public bool IsAccessDenied()
    {
        // Access counts as denied when either the customer flag or the objective flag is set.
        return AccessDeniedCustomer || AccessDeniedObjective;
    }

    public Action OnSetValue { get; set; }

    public void UnderScoreNullValues()
    {
        // Requires ParamValues to be set, as the DbMeter constructor does. Each reading whose
        // Value is null gets a red border, while filled readings keep their current border color,
        // so this step never clears an earlier mark.
        ParamValues.ForEach(pv =>
        {
            pv.Values.Where(v => v.Value == null).ForEach(v => v.ValueBorderColor = Color.FromUint(0xFFF60616));
        });
    }
}
