/*
 * Bindable tile for one tariff that holds its name, number, timestamp and value. The constructor
 * picks a highlight colour from a fixed palette by tariff number. The tap command toggles
 * selection, sets the background to the highlight colour on select, and then reports the tariff
 * number through AddTapCommand, which the owner assigns. The INotifyPropertyChanged attribute
 * generates the SetProperty calls used by the bindable properties.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DorroVik.Operator.Models.Accounting;

[INotifyPropertyChanged]
public partial class TariffOneValue
{
    /// <summary>
    /// Palette indexed by tariffNumber % 5, so tariff 1 gets "#ee952f" and tariff 7 gets index 2,
    /// "#7053e7". A negative tariff number yields a negative index and throws.
    /// </summary>
    private static readonly string[] Colors = ["#396fee", "#ee952f", "#7053e7", "#fb6025", "#e0005f"];

    public string TariffName { get; set; }
    public int TariffNumber { get; set; }
    public DateTime TimeStamp { get; set; }
    public double? Value { get; set; }

    public DetailConsumptionVals _detailConsumption;
    private bool _detailButtonVisible;
    private Color _backGroundCol;
    private Color _foreColor;
    private Color _selectedColor;
    private Brush _selectedBrush;

    public TariffOneValue(int tariffNumber)
    {
        // Assigned through the property so that a change notification is raised.
        BackGroundCol = Color.FromRgb(244, 248, 255);
        _detailConsumption = new DetailConsumptionVals();
        TariffNumber = tariffNumber;
        if (TariffNumber == 1) BackGroundCol = Color.FromRgb(244, 248, 255);
        _selectedColor = Color.FromHex(Colors[tariffNumber % Colors.Length]);
        _selectedBrush = new SolidColorBrush(_selectedColor);
    }

    public bool DetailButtonVisible
    {
        get => _detailButtonVisible;
        set => SetProperty(ref _detailButtonVisible, value);
    }

    public DetailConsumptionVals DetailConsumption
    {
        get => _detailConsumption;
        set => SetProperty(ref _detailConsumption, value);
    }

    public Color BackGroundCol
    {
        get => _backGroundCol;
        set => SetProperty(ref _backGroundCol, value);
    }

    /// <summary>
    /// A plain auto-property, so toggling it raises no change notification.
    /// </summary>
    public bool isSelected { get; set; }

    public Color ForeColor
    {
        get => _foreColor;
        set => SetProperty(ref _foreColor, value);
    }

    public ICommand TapTariffCommand
    {
        get
        {
            // The getter builds a new Command on every read, so each read hands a binding a fresh
            // instance.
            return new Command(() =>
            {
                isSelected = !isSelected;
                if (isSelected)
                {
                    BackGroundCol = _selectedColor;
                }
                else
                {
                    if (TariffNumber == 1)
                        BackGroundCol = Color.FromRgb(244, 248, 255);
                }

                // Runs on both select and deselect, after the background update. The
                // null-conditional call makes a missing callback a no-op.
                AddTapCommand?.Invoke(TariffNumber);
            });
        }
    }

    public Action<int> AddTapCommand { get; set; }

    /// <summary>
    /// A brush made from the palette colour, separate from BackGroundCol, for views that need a
    /// Brush.
    /// </summary>
    public Brush SelectedColor
    {
        get => _selectedBrush;
        set => SetProperty(ref _selectedBrush, value);
    }
}
