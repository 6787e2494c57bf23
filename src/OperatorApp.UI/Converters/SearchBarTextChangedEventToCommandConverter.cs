using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Turns a search bar's TextChanged event arguments into the new text, for a command parameter.
/// </summary>
public class SearchBarTextChangedEventToCommandConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        (value as TextChangedEventArgs)?.NewTextValue;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
