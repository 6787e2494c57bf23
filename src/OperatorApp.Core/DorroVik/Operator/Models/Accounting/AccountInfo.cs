/*
 * Holds view state for a tariff consumption table in a MAUI screen. DetailConsumptionVals carries
 * one row's consumption, unaccounted and loss values, together with its grid layout and expand
 * state. Tariff groups dated TariffEntry values. Bindable fields are set through SetProperty from
 * the toolkit-generated INotifyPropertyChanged support, which notifies only when the value
 * actually changes. A Tariff with rate number zero gives each of its entries a command that
 * forwards the entry's date to the tariff's own ShowDetailCommand.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using OperatorApp.Core;
using OperatorApp.Core.Interfaces;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DorroVik.Operator.Models.Accounting;

/// <summary>
///  Значения расхода по тарифам
/// </summary>
[INotifyPropertyChanged]
public partial class DetailConsumptionVals
{
    public IDialogService _dialogService;

    private double? _consumptionDet;
    public double? ConsumptionDet
    {
        get => _consumptionDet;
        set => SetProperty(ref _consumptionDet, value);
    }
    private double? _unAccountedDet;
    public double? UnAccountedDet
    {
        get => _unAccountedDet;
        set => SetProperty(ref _unAccountedDet, value);
    }
    private double? _loosesDet;
    public double? LossesDet
    {
        get => _loosesDet;
        set => SetProperty(ref _loosesDet, value);
    }
    private double? _sumValueDet;
    public double? SumValueDet
    {
        get => _sumValueDet;
        set
        {
            SetProperty(ref _sumValueDet, value);
        }


    }

    /// <summary>
    /// PrevMonthConsumption and ForeCastConsumption are plain auto-properties, so changing them
    /// after binding raises no change notification.
    /// </summary>
    public double? PrevMonthConsumption { get; set; }
    public double? ForeCastConsumption { get; set; }

    private int _col = 2;
    public int ColumnHeader
    {
        get => _col; set => SetProperty(ref _col, value );

    }

    /// <summary>
    /// Leaves ExpandCommand, ColsWidth and Corners at their defaults; only the values assigned here
    /// are filled in.
    /// </summary>
    public DetailConsumptionVals()
    {
        ConsumptionDet = 20;
        ColumnHeader = 2;

        NowDateTime = DateTime.Today;
        CounterValueLabel = "Общий по счетчику";
    }
    /// <summary>
    /// Builds a row laid out as a grid where each width becomes a star-sized column, so widths {1,
    /// 2, 1} give the columns a quarter, a half and a quarter of the row.
    /// </summary>
    public DetailConsumptionVals(double[] columnsWidth, int column)
    {
        CounterValueLabel = "Общий по счетчику";
        // IsExpanded is toggled before ExpandCommandAdd runs, so the forwarded handler already
        // sees the new state; the command reports it can execute only while
        // DetailConsumptionVisible is true.
        ExpandCommand = new Command(
            execute: () =>
            {
                IsExpanded = !IsExpanded;
                ExpandCommandAdd?.Execute("");
            },
            canExecute: () => DetailConsumptionVisible
            );
        // Установка размеров столбцов таблицы
        ColsWidth = new ColumnDefinitionCollection();
        columnsWidth.ForEach(d => ColsWidth.Add(new ColumnDefinition { Width = new GridLength(d, GridUnitType.Star) }));
        OnPropertyChanged("ColsWidth");
        // ColsCount and Corners are plain auto-properties, so these explicit calls are what tell
        // bindings that their values changed.
        ColsCount = columnsWidth.Length;
        OnPropertyChanged("ColsCount");

        ColumnHeader = column;
        OnPropertyChanged("ColumnHeader");

        Corners = new CornerRadius(8,8,8,8);
        OnPropertyChanged("Corners");

        NowDateTime = DateTime.Today;
    }

    private bool _detailConsumptionVisible;
    public bool DetailConsumptionVisible
    {
        get => _detailConsumptionVisible; set => SetProperty(ref _detailConsumptionVisible, value);
    }
    private bool _isExpanded = false;
    public bool IsExpanded
    {
        get => _isExpanded; set => SetProperty(ref _isExpanded, value);
    }
    private ColumnDefinitionCollection _colsWidth;
    public ColumnDefinitionCollection ColsWidth {
        get { return _colsWidth; }
        set { SetProperty(ref _colsWidth, value);}
    }
    public CornerRadius Corners { get; set; }
    public Int32 ColsCount { get; set; }

    public ICommand ExpandCommand { get; set; } 
    private bool _warningSumValue = false;
    public bool WarningSumValue
    {
        get => _warningSumValue; set => SetProperty(ref _warningSumValue, value);
    }
    private bool _isMainTariff = false;
    public bool IsMainTariff {
        get => _isMainTariff; set => SetProperty(ref _isMainTariff, value);
    }
    public ICommand ExpandCommandAdd { get; set; }
    public ICommand ShowDetail1Command {  get; set; }
    public ICommand ShowDetail2Command { get; set; }
    public int DataType { get; set; }
    public bool HideLossesDet { get; set; }
    public bool HideUnAccountedDet { get; set; }
    public DateTime NowDateTime { get; set; }
    public Rectangle Layout {  get; set; }
    public DetailConsumptionVals LastDetailSource { get; set; }
    private bool _underLineUnAccounted = false;
    public bool UnderLineUnAccounted
    {
        get => _underLineUnAccounted; set => SetProperty(ref _underLineUnAccounted, value);
    }
    private bool _underLineLosses = false;
    public bool UnderLineLosses
    {
        get => _underLineLosses; set => SetProperty(ref _underLineLosses, value);
    }

    private  string _counterValueLabel;
    public string CounterValueLabel {
        get => _counterValueLabel; set => SetProperty(ref _counterValueLabel, value);
    }
}

public class Tariff
{
    public string Name { get; }
    public Int64 RateNumber { get; }
    public ICollection<TariffEntry> Entries { get; }

    public ICommand ShowDetailCommand { get; set; }
    /// <summary>
    /// Entries get a detail command only when rateNumber is zero; for any other rate, each entry's
    /// ShowDetailCommand stays as the caller left it.
    /// </summary>
    public Tariff(string name, Int64 rateNumber, ICollection<TariffEntry> entries)
    {
        Name = name;
        Entries = entries;
        RateNumber = rateNumber;
        if (rateNumber == 0)
        {
            Entries.ForEach(entry =>
                    {
                        // Each lambda captures its own entry and reads the tariff's
                        // ShowDetailCommand when it runs, not when it is created, so that property
                        // must be assigned after construction and before any entry command
                        // executes.
                        entry.ShowDetailCommand = new Command(
                            execute: () =>
                            {
                                ShowDetailCommand.Execute(entry.DateTime);
                            }
                        );
                    }
            );
        }
    }
    /// <summary>
    /// Returning Name lets a tariff show by its name wherever it is rendered as text.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }
}

public class TariffEntry
{
    public string DateName { get; }
    public DateTime DateTime { get; }
    public double? Consumption { get; }

    public ICommand Deep { get; set; }
    public ICommand ShowDetailCommand { get; set; }

    public TariffEntry(string dateName, DateTime dateTime, double? consumption)
    {
        DateName = dateName;
        DateTime = dateTime;
        Consumption = consumption;
        Deep = new Command(DeepExecute); ;
    }
    void DeepExecute() { }

    void showDetailCommandExecute()
    {
    }

    /// <summary>
    /// Returning DateName lets an entry show by its date label wherever it is rendered as text.
    /// </summary>
    public override string ToString()
    {
        return DateName;
    }
}
