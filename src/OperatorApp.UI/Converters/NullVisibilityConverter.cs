using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Visible (true) when there is a value: null and an empty string give false.
/// </summary>
public class NullVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is string text ? !string.IsNullOrEmpty(text) : value != null;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
