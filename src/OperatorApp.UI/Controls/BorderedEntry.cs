using Microsoft.Maui.Graphics;

namespace OperatorApp.UI.Controls;

/// <summary>
/// Entry whose native underline is removed by the platform mapper; the frame around it comes from
/// the layout. Bordered and BorderColor are read where the control is placed.
/// </summary>
public class BorderedEntry : Entry
{
    public static readonly BindableProperty BorderedProperty =
        BindableProperty.Create(nameof(Bordered), typeof(bool), typeof(BorderedEntry), false);

    public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderedEntry), Colors.Gray);

    public bool Bordered
    {
        get => (bool)GetValue(BorderedProperty);
        set => SetValue(BorderedProperty, value);
    }

    public Color BorderColor
    {
        get => (Color)GetValue(BorderColorProperty);
        set => SetValue(BorderColorProperty, value);
    }
}
