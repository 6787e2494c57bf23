using System.Globalization;
using Microsoft.Maui.Graphics;
using Operator.Infrastructure.Enums;

namespace OperatorApp.UI.Converters;

/// <summary>
/// Colour of an importance level: black for information, orange for a warning, red for a
/// failure; no level (None) gives no colour.
/// </summary>
public class ImportanceLevelToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value switch
        {
            ImportanceLevel.Info => Colors.Black,
            ImportanceLevel.Warning => Colors.Orange,
            ImportanceLevel.Fail => Colors.Red,
            _ => Colors.Transparent
        };

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
