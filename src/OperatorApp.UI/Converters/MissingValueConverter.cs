using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Shows "-" for a missing (null) value; other values pass unchanged.
/// </summary>
public class MissingValueConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value ?? "-";

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
