using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Formats a number with Precision digits after the decimal point. Precision is shared by every
/// use of the converter (the network settings page sets it); null stays null.
/// </summary>
public class FloatValueToStringPrecConverter : IValueConverter
{
    public static int Precision { get; set; } = 2;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return null;
        }

        if (value is IFormattable number && value is not string)
        {
            return number.ToString("F" + Precision, culture);
        }

        return value.ToString();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
