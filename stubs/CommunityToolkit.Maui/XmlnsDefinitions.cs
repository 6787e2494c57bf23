// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// MeterPhotoDialog.xaml, DetailExpander.xaml and TrackTaskPage.xaml declare
// xmlns:toolkit="http://schemas.microsoft.com/dotnet/2022/maui/toolkit" and use toolkit:Popup and
// toolkit:Expander from it; the converters namespace is mapped too so the URL reaches them in XAML.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]
