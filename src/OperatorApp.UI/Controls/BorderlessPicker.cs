namespace OperatorApp.UI.Controls;

/// <summary>
/// Picker shown without the native underline.
/// </summary>
public class BorderlessPicker : Picker
{
}
