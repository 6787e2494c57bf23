using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Capitalises the first letter of a text ("счетчик" -> "Счетчик"); other values pass unchanged.
/// </summary>
public class FirstUpperCaseConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is string text && text.Length > 0)
        {
            return char.ToUpper(text[0], culture) + text.Substring(1);
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
