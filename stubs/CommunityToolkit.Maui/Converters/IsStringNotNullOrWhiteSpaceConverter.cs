// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// Caller: TrackTaskPage (resource "IsStringNotNullOrWhiteSpaceConverter", bound from IsVisible of the
// meter Name/DisplayProperty labels in TrackTaskPage.xaml): true when the string has visible text.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public class IsStringNotNullOrWhiteSpaceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        !string.IsNullOrWhiteSpace(value as string);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException("IsStringNotNullOrWhiteSpaceConverter converts one way only.");
}
