namespace OperatorApp.UI.Controls;

/// <summary>
/// Date picker whose native underline, margins and padding are removed by the platform mapper.
/// </summary>
public class BorderlessDatePicker : DatePicker
{
}
