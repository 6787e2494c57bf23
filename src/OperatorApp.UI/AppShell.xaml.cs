/*
 * Builds the shell from its XAML, then registers the detail pages by their class names. Navigation
 * therefore goes to routes such as nameof(TrackMeterPage). Renaming a page class changes its route
 * name.
 */
using Microsoft.Maui.Controls;
using OperatorApp.UI.Views;

namespace OperatorApp.UI;

public partial class AppShell : Shell
{
    public AppShell()
    {
        InitializeComponent();

        // Pages pushed over the root pages; Shell creates them through the service container.
        Routing.RegisterRoute(nameof(TrackTaskPage), typeof(TrackTaskPage));
        Routing.RegisterRoute(nameof(TrackMeterPage), typeof(TrackMeterPage));
        Routing.RegisterRoute(nameof(MeterRemovalPage), typeof(MeterRemovalPage));
        Routing.RegisterRoute(nameof(MeterInstallPage), typeof(MeterInstallPage));
        Routing.RegisterRoute(nameof(NetworkSettingsPage), typeof(NetworkSettingsPage));
        Routing.RegisterRoute(nameof(AboutPage), typeof(AboutPage));
    }
}
