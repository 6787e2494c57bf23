/*
 * Holds one tariff's meter reading for a grid row and derives consumption from it for data
 * binding. Values come from a stored track record or from a meter-replacement record. Assigning
 * Value, or calling CalcConsumption, recomputes Consumption and daily AverageConsumption against
 * the previous reading, then fires OnSetValue and resets the border brush. The
 * INotifyPropertyChanged attribute supplies SetProperty, which raises PropertyChanged only when a
 * value actually changes. The previous-reading fields must be set before Value for this derivation
 * to run.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using OperatorApp.Core.Entities;
using System;
using System.Linq;
using System.Windows.Input;

namespace OperatorApp.Core.Models;

/// <summary>
/// Тарифное значение шахматки
/// </summary>
[INotifyPropertyChanged]
public partial class TariffValue
{
    /// <summary>
    /// Тарифы
    /// </summary>
    public static string[] TariffNames = new string[] { "Общий тариф", "Дневной тариф", "Ночной тариф", "Пиковый тариф" };

    /// <summary>
    /// Идентификатор показания
    /// </summary>
    public int TrackValueId { get; set; }

    /// <summary>
    /// Номер тарифа
    /// </summary>
    public int TariffNumber { get; set; }

    /// <summary>
    /// Название тарифа
    /// </summary>
    public string TariffName { get; set; }

    /// <summary>
    /// Тип данных
    /// </summary>
    public int DataType { get; set; }

    /// <summary>
    /// Код параметра
    /// </summary>
    public int ParamCode { get; set; }

    /// <summary>
    /// Код типа параметра
    /// </summary>
    public int ParamTypeCode { get; set; }

    private DateTime _dateValue;

    /// <summary>
    /// Дата показания
    /// </summary>
    public DateTime DateValue
    {
        get => _dateValue;
        set => SetProperty(ref _dateValue, value);
    }

    private double? _value;

    /// <summary>
    /// Multiplier applied to PrevValue only in CalcConsumption; the Value setter ignores it, so
    /// with the default of 1 both paths produce the same Consumption.
    /// </summary>
    public float TransformCoeff { get; set; } = 1;

    /// <summary>
    /// Показание
    /// </summary>
    public double? Value
    {
        get => _value;
        set
        {
            // SetProperty returns false for an unchanged value, so reassigning the same reading
            // recomputes nothing and fires no callback.
            if (SetProperty(ref _value, value))
            {
                if (PrevValue != null)
                {
                    // Without a previous reading, Consumption and AverageConsumption keep their
                    // former values. PrevDateValue must be non-null here because its .Value is
                    // read. Example: PrevValue 100, new value 130 and a previous date ten days
                    // before today give Consumption 30 and AverageConsumption 3.
                    Consumption = value - PrevValue;

                    // When the previous date is today or later, the day count is zero or negative,
                    // so the average falls back to the whole consumption instead of dividing.
                    if ((DateTime.Today - PrevDateValue).Value.Days > 0)
                        AverageConsumption = (Value - PrevValue) / (DateTime.Today - PrevDateValue).Value.Days;
                    else AverageConsumption = Consumption;

                    // The border is reset only when a listener is attached; the constructors run
                    // before one can be assigned, so they never trigger it.
                    if (OnSetValue != null)
                    {
                        OnSetValue.Invoke();
                        ValueBorderColor = Color.FromUint(0xFF95A8DA);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Новое показание счетчика (при замене счетчика)
    /// </summary>
    public double? NewMeterValue { get; set; }

    /// <summary>
    /// Дата предыдущих показаний
    /// </summary>
    public DateTime? PrevDateValue { get; set; }

    /// <summary>
    /// Предыдущее показание
    /// </summary>
    public double? PrevValue { get; set; }

    /// <summary>
    /// Видимость единиц измерений предыдущего показания
    /// </summary>
    public bool PrevUnitVisible { get; set; }

    /// <summary>
    /// Единицы измерения предыдущего показания
    /// </summary>
    public string PrevUnitName { get; set; }

    private double? _consumption;

    private double? _averageConsumption;

    /// <summary>
    /// Предыдущее потребление
    /// </summary>
    public double? PrevConsumption { get; set; }

    /// <summary>
    /// Синхронизировано с сервером
    /// </summary>
    public bool Synchronized { get; set; }

    /// <summary>
    /// Счетчик показаний
    /// </summary>
    public TrackMeter Meter { get; set; }

    /// <summary>
    /// Потребление
    /// </summary>
    public double? Consumption
    {
        get => _consumption;
        set => SetProperty(ref _consumption, value);
    }

    /// <summary>
    /// Среднее потребление
    /// </summary>
    public double? AverageConsumption
    {
        get => _averageConsumption;
        set => SetProperty(ref _averageConsumption, value);
    }

    /// <summary>
    /// Событие изменения показания
    /// </summary>
    public Action OnSetValue { get; set; }

    /// <summary>
    /// Событие завершения ввода
    /// </summary>
    public ICommand OnCompleteEnter { get; set; }

    private bool isUserEneterd = false;

    private string _paramTypeName;

    /// <summary>
    /// Название типа параметра
    /// </summary>
    public string ParamTypeName
    {
        get => _paramTypeName;
        set => SetProperty(ref _paramTypeName, value);
    }

    private bool _paramNameVisible;

    /// <summary>
    /// Отображать название типа параметра
    /// </summary>
    public bool ParamNameVisible 
    {
        get => _paramNameVisible;
        set => SetProperty(ref _paramNameVisible, value);
    }

    /// <summary>
    /// Starts with the same brush colour that the setters restore after a value is applied.
    /// </summary>
    private Brush _valueBorderColor = new SolidColorBrush(Color.FromUint(0xFF95A8DA));

    public Brush ValueBorderColor
    {
        get => _valueBorderColor;
        set => SetProperty(ref _valueBorderColor, value);
    }


    public bool IsUserEnter { get; set; }

    /// <summary>
    /// Видимость тарифов в шахматке
    /// </summary>
    public bool TariffVisible { get; set; }

    /// <summary>
    /// Родительский класс значения
    /// </summary>
    public ParamValue Parent { get; set; }

    public TariffValue()
    {
        // Only this constructor creates the command; the two record-based constructors do not
        // chain to it, so OnCompleteEnter stays null for them unless assigned later.
        OnCompleteEnter = new Command(() => completeEnter());
    }

    public TariffValue(DbTrackValue dbValue)
    {
        ParamCode = dbValue.ParamCode;
        ParamTypeCode = dbValue.ParamTypeCode;
        PrevDateValue = dbValue.PrevDateValue;
        PrevValue = dbValue.PrevValue;
        // A default DateValue in the record is replaced with the current time.
        DateValue = dbValue.DateValue > DateTime.MinValue ? dbValue.DateValue : DateTime.Now;
        PrevConsumption = dbValue.PrevConsumption;
        TariffNumber = dbValue.TariffNumber;
        // Without a stored name, TariffNumber indexes TariffNames, so it must lie between 0 and 3
        // or ElementAt throws.
        TariffName = dbValue.TariffName ?? TariffNames.ElementAt(dbValue.TariffNumber);

        // Assigned last so that PrevValue and PrevDateValue are already set and the setter
        // computes consumption from the loaded reading.
        Value = dbValue.Value;
    }

    public TariffValue(DbReplaceValue dbValue)
    {
        ParamCode = dbValue.ParamCode;
        ParamTypeCode = dbValue.ParamType;
        PrevDateValue = dbValue.OldMeterPrevDateValue;
        PrevValue = dbValue.OldMeterPrevValue;
        DateValue = dbValue.DateValue > DateTime.MinValue ? dbValue.DateValue : DateTime.Now;
        // The old meter's final reading drives the consumption here; NewMeterValue is only stored
        // and takes no part in the calculation.
        Value = dbValue.OldMeterValue;
        NewMeterValue = dbValue.NewMeterValue;
        PrevConsumption = dbValue.OldMeterPrevConsumption;
        TariffNumber = dbValue.TariffNumber;
        TariffName = dbValue.TariffName ?? TariffNames.ElementAt(dbValue.TariffNumber);
    }

    private void completeEnter()
    {
        // Requires Meter and its OnSetValue to be assigned before the user completes entry.
        Meter.OnSetValue.Invoke();
    }

    /// <summary>
    /// Computes consumption for a given reading without storing it in Value, scaling the previous
    /// reading by TransformCoeff. Example: PrevValue 50, coefficient 2 and value 130 give
    /// Consumption 30.
    /// </summary>
    public void CalcConsumption(double? value)
    {
        if (PrevValue != null && value != null)
        {
            Consumption = value - (PrevValue * TransformCoeff);

            // The average is taken from the stored Value and the unscaled PrevValue, not from the
            // argument, so it can differ from Consumption when the coefficient is not 1.
            if ((DateTime.Today - PrevDateValue).Value.Days > 0)
                AverageConsumption = (Value - PrevValue) / (DateTime.Today - PrevDateValue).Value.Days;
            else AverageConsumption = Consumption;

            if (OnSetValue != null)
            {
                OnSetValue.Invoke();
                ValueBorderColor = Color.FromUint(0xFF95A8DA);
            }
        }
    }
}
