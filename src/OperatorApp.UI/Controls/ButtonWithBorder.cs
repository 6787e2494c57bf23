namespace OperatorApp.UI.Controls;

/// <summary>
/// Button whose border is set where it is used (BorderColor, BorderWidth, CornerRadius).
/// </summary>
public class ButtonWithBorder : Button
{
}
