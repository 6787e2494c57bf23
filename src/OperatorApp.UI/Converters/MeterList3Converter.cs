using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Declared in the meter pages' resources; no binding of the app uses it, so it hands the meter
/// list on unchanged.
/// </summary>
public class MeterList3Converter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
}
