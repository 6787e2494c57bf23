using System.Collections;
using System.Globalization;

namespace OperatorApp.UI.Converters;

/// <summary>
/// true when the bound list holds at least one item.
/// </summary>
public class ListIsNotNullOrEmptyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is IEnumerable list && list.GetEnumerator().MoveNext();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
