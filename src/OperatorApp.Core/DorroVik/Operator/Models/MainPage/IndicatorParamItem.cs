/*
 * Bindable view-model items for a metering screen, holding each parameter's reading, its
 * consumption, and the losses and unaccounted amounts. The class attribute generates the
 * change-notification plumbing behind SetProperty. Only the properties routed through SetProperty
 * notify the view. Two pairs of expand flags are kept mutually exclusive: the built-in commands
 * toggle ConsumptionExpanded and PrevConsumptionExpanded, and Init wires the two
 * DetailConsumptionVals panels. TariffDetail_v2 seeds a collection of these items, and the other
 * classes are plain data holders.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DorroVik.Operator.Models.Accounting;
using Microsoft.Maui.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DorroVik.Operator.Models.MainPage;

[INotifyPropertyChanged]
public partial class IndicatorParamItem {
    private bool _consumptionExpanded;
    private bool _prevConsumptionExpanded;
    private bool _consumptionButtonVisible;
    /// <summary>
    /// NowDateTime takes today's date at midnight. The three commands are created once per item,
    /// while ShowLossesDetailCommand stays null until a caller assigns it.
    /// </summary>
    public IndicatorParamItem() {
        NowDateTime = DateTime.Today;
        
        ConsumptionExpandCommand = new Command(ConsumptionExpandExecute);
        PrevConsumptionExpandCommand = new Command(PrevConsumptionExpandExecute);
        UnAccounted = 0;
        ShowUnAccountWarningCommand = new Command(ShowUnAccountedWarningExecute);
    }

    /// <summary>
    /// DetailConsumption and PrevDetail must both be assigned first, or the first dereference
    /// throws. Each callback acts only when both panels are expanded and then closes the other one,
    /// so at most one stays open. Calling Init again replaces the earlier commands.
    /// </summary>
    public void Init() {
        DetailConsumption.ExpandCommandAdd = new Command(() =>
        {
            if (DetailConsumption.IsExpanded && PrevDetail.IsExpanded) {
                PrevDetail.IsExpanded = false;
            }
        });
        PrevDetail.ExpandCommandAdd = new Command(() => {
            if (PrevDetail.IsExpanded && DetailConsumption.IsExpanded) {
                DetailConsumption.IsExpanded = false;
            }
        });
    }

    public int TariffNumber { get; set; }
    public string ParamName { get; set; }
    public DateTime NowDateTime { get; set; }
    public DateTime? TimeStamp { get; set; }
    public double Value { get; set; }
    public double Consumption { get; set; }
    public double? PrevMonthConsumption { get; set; }
    public double? PrevYearConsumption { get; set; }
    public double UnAccounted { get; set; }
    public double Losses { get; set; }
    public double SumValue { get; set; }

    public double l1 { get; set; }
    public double l2 { get; set; }
    public double l3 { get; set; }
    public double l4 { get; set; }

    /// <summary>
    /// SetProperty stores the value and raises PropertyChanged only when it differs. The plain
    /// auto-properties above never notify, so a bound view shows their values as they were when it
    /// read them.
    /// </summary>
    private double? _consumptionDet;
    public double? ConsumptionDet {
        get => _consumptionDet;
        set => SetProperty(ref _consumptionDet, value);
    }

    private double? _unAccountedDet;
    public double? UnAccountedDet {
        get => _unAccountedDet;
        set => SetProperty(ref _unAccountedDet, value);
    }

    private double? _loosesDet;
    public double? LossesDet {
        get => _loosesDet;
        set => SetProperty(ref _loosesDet, value);
    }

    private double? _sumValueDet;
    public double? SumValueDet {
        get => _sumValueDet;
        set => SetProperty(ref _sumValueDet, value);
    }

    public double? ForeCastConsumption { get; set; }

    public ICommand? ConsumptionExpandCommand { get; set; }
    public ICommand? PrevConsumptionExpandCommand { get; set; }
    public ICommand? ShowLossesDetailCommand { get; set; }

    public bool ConsumptionExpanded {
        get => _consumptionExpanded;
        set => SetProperty(ref _consumptionExpanded, value);
    }

    public bool PrevConsumptionExpanded {
        get => _prevConsumptionExpanded;
        set => SetProperty (ref _prevConsumptionExpanded, value);
    }

    public bool ConsumptionButtonVisible {
        get => _consumptionButtonVisible;
        set => SetProperty (ref _consumptionButtonVisible, value);
    }

    /// <summary>
    /// Tariff number 0 marks the main tariff; any other number is not main.
    /// </summary>
    public bool IsMainTariff => TariffNumber == 0;

    public bool HideLossDet { get; set; }
    public bool HideUnAccountedDet { get;  set; }
    public bool HideLossUnAccDef { get; set; }
    public bool WarningSumValue { get; set; }
    public ICommand ShowUnAccountWarningCommand { get; set; }
    /// <summary>
    /// Consumption is compared against the boxed previous-year value: 120 against 100 gives a
    /// positive result. A missing previous-year value yields 0, the same as equal consumption.
    /// </summary>
    public int CompareConsumptions => PrevYearConsumption == null ? 0 : Consumption.CompareTo(PrevYearConsumption);

    /// <summary>
    /// Opening this panel first closes the previous-period one. For example, with Consumption false
    /// and Prev true, the result is Prev false and Consumption true. Closing it leaves the other
    /// flag untouched.
    /// </summary>
    private void ConsumptionExpandExecute()
    {
        if (!ConsumptionExpanded && PrevConsumptionExpanded) {
            PrevConsumptionExpanded = false;
        }

        ConsumptionExpanded = !ConsumptionExpanded;
    }

    /// <summary>
    /// Mirror of ConsumptionExpandExecute: opening the previous-period panel first closes the
    /// current one.
    /// </summary>
    private void PrevConsumptionExpandExecute() {
        if (ConsumptionExpanded && !PrevConsumptionExpanded) {
            ConsumptionExpanded = false;
        }

        PrevConsumptionExpanded = !PrevConsumptionExpanded;
    }

    private async void ShowUnAccountedWarningExecute() {
        await Task.CompletedTask;
    }

    private DetailConsumptionVals _detailConsumption;

    /// <summary>
    /// Replacing this instance after Init drops the wired ExpandCommandAdd, so Init has to run
    /// again for the panels to stay exclusive.
    /// </summary>
    public DetailConsumptionVals DetailConsumption {
        get => _detailConsumption;
        set => SetProperty(ref _detailConsumption, value);
    }

    private DetailConsumptionVals _prevDetail;
    public DetailConsumptionVals PrevDetail {
        get => _prevDetail;
        set => SetProperty(ref _prevDetail, value);
    }

    public bool HideLossesDet { get; set; }
}

/// <summary>
/// NowDateTime uses DateTime.Now and keeps the time of day, unlike IndicatorParamItem, which uses
/// the date only.
/// </summary>
public class TariffDetail_v1 {
    public TariffDetail_v1() {
        NowDateTime = DateTime.Now;
    }
    public string TariffName { get; set; }
    public double? Value { get; set; }
    public double? Consumption { get; set; }
    public double? PrevYearConsumption { get; set; }
    public int TariffNumber { get; set; }
    /// <summary>
    /// Returns 0 when either side is null; otherwise it returns the sign of Consumption compared
    /// with PrevYearConsumption.
    /// </summary>
    public int CompareConsumptions => Consumption == null || PrevYearConsumption == null ? 0 : Consumption.Value.CompareTo(PrevYearConsumption.Value);
    public DateTime? TimeStamp { get; set; }
    public DateTime? NowDateTime { get; set; }
}

/// <summary>
/// Seeds four parameter items: active and reactive energy, each for receive and deliver. The seeded
/// items have no DetailConsumption or PrevDetail yet, so their Init must wait until both are set.
/// </summary>
public class TariffDetail_v2 {
    public TariffDetail_v2() {
        NowDateTime = DateTime.Now;
        Params = new ObservableCollection<IndicatorParamItem>(
            new IndicatorParamItem[] {
                    new () {
                        ParamName = "Активная энергия прием"
                    },
                    new () {
                        ParamName = "Активная энергия отдача"
                    },
                    new () {
                        ParamName = "Реактивная энергия прием"
                    },
                    new () {
                        ParamName = "Реактивная энергия отдача"
                    },
                }.ToList());
    }
    public string TariffName { get; set; }
    public double? Value { get; set; }
    public double? Consumption { get; set; }
    public double? PrevYearConsumption { get; set; }
    public int TariffNumber { get; set; }
    public int CompareConsumptions => Consumption == null || PrevYearConsumption == null ? 0 : Consumption.Value.CompareTo(PrevYearConsumption.Value);
    public DateTime? TimeStamp { get; set; }
    public DateTime? NowDateTime { get; set; }
    public ObservableCollection<IndicatorParamItem> Params { get; set; }
}
public class UnAccountedConsumptionItem {
    public string ParamName { get; set; }
    public string ReasonName { get; set; }
    public string UnitName { get; set; }
    public DateTime BeginTime { get; set; }
    public DateTime EndTime { get; set; }
    /// <summary>
    /// Value is a float here, while the other models in this file use double.
    /// </summary>
    public float Value { get; set; }
    public string InputMethod { get; set; }
}
