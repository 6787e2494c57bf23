namespace OperatorApp.UI.Controls;

/// <summary>
/// Editor that can be shown with or without its border.
/// </summary>
public class BorderedEditor : Editor
{
    public static readonly BindableProperty BorderedProperty =
        BindableProperty.Create(nameof(Bordered), typeof(bool), typeof(BorderedEditor), true);

    public bool Bordered
    {
        get => (bool)GetValue(BorderedProperty);
        set => SetValue(BorderedProperty, value);
    }
}
