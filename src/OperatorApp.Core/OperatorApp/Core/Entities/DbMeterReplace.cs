/*
 * Keeps a meter replacement job: one record holding the removed meter, the installed meter and
 * per-tariff readings for both. The MeterDto constructor builds the removed meter from the DTO
 * itself and the installed one from its MeterMount, seeds the read state from the mount data and
 * makes one value row per parameter and tariff of MountValues. The Update methods copy results
 * from a TrackMeterReplace, either all at once or as separate removal and installation steps, each
 * matching value rows by parameter code and tariff number.
 */
namespace OperatorApp.Core.Entities;

using Dto.TrackTypes;
using Models;
using System;
using System.Collections.Generic;
using System.Linq;

public class DbMeterReplace : DbMeterBase
{
    public int DbMeterReplaceId { get; set; }

    public int IdPoint { get; set; }

    public int TaskId { get; set; }

    public string ModelName { get; set; }

    public int CanReadCurrents { get; set; }

    public DateTime? DisMountDT { get; set; }

    public DateTime? MountDT { get; set; }

    public int MeterDataState { get; set; }

    public bool Passed { get; set; }

    public bool Completed { get; set; }

    public bool MeterStatus { get; set; }

    public bool SealStatus { get; set; }

    public bool AccessDeniedCustomer { get; set; }

    public bool AccessDeniedObjective { get; set; }

    public IList<DbProperty> Properties { get; set; }

    public DbMeter MeterRemove { get; set; }

    public DbMeter MeterInstall { get; set; }

    public int ReadDataStep { get; set; }

    public List<DbReplaceValue> Values { get; set; }


    public DbMeterReplace()
    { }


    /// <summary>
    /// MeterMount must not be null: it feeds the installed meter, the data state and the
    /// current-reading flag.
    /// </summary>
    public DbMeterReplace(MeterDto meterReplaceDto)
    {
        MeterId = meterReplaceDto.Id;
        IdPoint = meterReplaceDto.IDPoint;
        // Tariff values are not loaded for the removed meter; the old meter's readings are kept in
        // Values instead.
        MeterRemove = new DbMeter(meterReplaceDto, false);
        MeterInstall = new DbMeter(meterReplaceDto.MeterMount);
        MeterDataState = meterReplaceDto.MeterMount.MeterDataState;
        // ReadDataStep starts equal to MeterDataState; UpdateMeter and UpdateReadState later
        // change only ReadDataStep.
        ReadDataStep = meterReplaceDto.MeterMount.MeterDataState;
        CanReadCurrents = meterReplaceDto.MeterMount.CanReadCurrents;
        DisMountDT = null;
        MountDT = null;

        // Unlike DbMeter, a null property dictionary leaves Properties null, and then the
        // null-conditional Add below skips the customer entry.
        Properties = meterReplaceDto.Properties?.Select(pDto => new DbProperty
        {
            PropertyType = 2,
            PropertyName = pDto.Key,
            PropertyValue = pDto.Value,
            dbMeterReplace = this
        }).ToList();

        if (!string.IsNullOrEmpty(meterReplaceDto.CustomerName))
        {
            Properties?.Add(new DbProperty
            {
                PropertyType = DbPropertyType.CommonProp,
                PropertyName = "Потребитель",
                PropertyValue = meterReplaceDto.CustomerName,
                ParentId = meterReplaceDto.Id
            });
        }

        // Both nested meters always have a Properties list from their constructors, so each gets a
        // communication-type property carrying the replacement's id as parent.
        PropertyExt.SetPropValue(MeterRemove.Properties, PropertyTypeCodes.CommunicationType, "Тип связи", meterReplaceDto.MeterMount.OldMeterCommunicationType, meterReplaceDto.Id);
        PropertyExt.SetPropValue(MeterInstall.Properties, PropertyTypeCodes.CommunicationType, "Тип связи", meterReplaceDto.MeterMount.NewMeterCommunicationType, meterReplaceDto.Id);

        // One row per parameter and tariff of MountValues, with the old meter's previous reading
        // and NewMeterValue starting at 0 rather than null; a null MountValues leaves Values null.
        Values = meterReplaceDto.MountValues?.SelectMany(
        paramValueDto => paramValueDto.Values,
                (paramDto, valueDto) => new DbReplaceValue
                {
                    ParamCode = paramDto.ParamId,
                    ParamType = paramDto.ParamTypeId,
                    ParamName = paramDto.ParamName,
                    OldMeterPrevDateValue = valueDto.PrevDate,
                    OldMeterPrevValue = valueDto.PrevValue,
                    OldMeterPrevConsumption = valueDto.PrevConsumption,
                    TariffNumber = valueDto.TariffNumber,
                    TariffName = valueDto.TariffName,
                    NewMeterValue = 0,
                }).ToList();
    }

    /// <summary>
    /// Applies a complete result: flags, both nested meters, dismount and mount times, the read
    /// step and both old and new readings.
    /// </summary>
    public void UpdateMeter(TrackMeterReplace meter)
    {
        Completed = meter.Completed;
        Passed = meter.Passed;

        MeterRemove?.UpdateMeterRemove(meter.MeterRemove);
        MeterInstall?.UpdateMeterInstall(meter.MeterInstall);

        DisMountDT = meter.DismountDT;
        MountDT = meter.MountDT;

        ReadDataStep = meter.ReadDataStep;

        meter.ParamValues.ForEach(pv =>
        {
            pv.Values.ForEach(v =>
            {
                // Here rows are matched on the value's own ParamCode, while the step-wise methods
                // below match on the parameter's ParamCode.
                var tariffValue = Values.FirstOrDefault(dbv => dbv.ParamCode == v.ParamCode && dbv.TariffNumber == v.TariffNumber);
                if (tariffValue != null)
                {
                    tariffValue.OldMeterValue = v.Value;
                    tariffValue.NewMeterValue = v.NewMeterValue;
                }
            });
        });
    }

    /// <summary>
    /// Removal step: the comment and the removed meter are updated in every case, but old-meter
    /// readings are copied only when the removed meter's access is not denied.
    /// </summary>
    public void UpdateMeterRemove(TrackMeterReplace meter)
    {
        Comment = meter.Comment;

        MeterRemove?.UpdateMeterRemove(meter.MeterRemove);

        if (!meter.MeterRemove.IsAccessDenied())
        {
            meter.ParamValues.ForEach(pv =>
            {
                pv.Values.ForEach(v =>
                {
                    var tariffValue = Values.FirstOrDefault(dbv => dbv.ParamCode == pv.ParamCode && dbv.TariffNumber == v.TariffNumber);
                    if (tariffValue != null)
                    {
                        tariffValue.OldMeterValue = v.Value;
                    }
                });
            });
        }
    }

    /// <summary>
    /// Installation step: copies only NewMeterValue, so OldMeterValue keeps what the removal step
    /// stored.
    /// </summary>
    public void UpdateMeterInstall(TrackMeterReplace meter)
    {
        Comment = meter.Comment;

        MeterInstall?.UpdateMeterInstall(meter.MeterInstall);

        meter.ParamValues.ForEach(pv =>
        {
            pv.Values.ForEach(v =>
            {
                var tariffValue = Values.FirstOrDefault(dbv => dbv.ParamCode == pv.ParamCode && dbv.TariffNumber == v.TariffNumber);
                if (tariffValue != null)
                {
                    tariffValue.NewMeterValue = v.NewMeterValue;
                }
            });
        });
    }

    /// <summary>
    /// Changes only the read step, leaving readings and nested meters as they are.
    /// </summary>
    public void UpdateReadState(TrackMeterReplace meter)
    {
        ReadDataStep = meter.ReadDataStep;
    }
}
