namespace OperatorApp.UI.Controls;

/// <summary>
/// Search bar drawn by the platform mapper on a white rounded background; the grey stroke is drawn
/// only when Bordered is true.
/// </summary>
public class BorderedSearch : SearchBar
{
    public static readonly BindableProperty BorderedProperty =
        BindableProperty.Create(nameof(Bordered), typeof(bool), typeof(BorderedSearch), false);

    public bool Bordered
    {
        get => (bool)GetValue(BorderedProperty);
        set => SetValue(BorderedProperty, value);
    }
}
