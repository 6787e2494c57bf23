namespace OperatorApp.UI.Controls;

/// <summary>
/// Picker drawn with the picker_border background by the platform mapper.
/// </summary>
public class BorderedPicker : Picker
{
}
