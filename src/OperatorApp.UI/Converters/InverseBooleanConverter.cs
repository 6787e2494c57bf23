using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// true becomes false and false becomes true, both ways; a value that is not a bool gives false.
/// </summary>
public class InverseBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        !(value is bool b && b);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        !(value is bool b && b);
}
