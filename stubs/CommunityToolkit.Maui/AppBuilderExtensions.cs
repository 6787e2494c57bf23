// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// UseMauiCommunityToolkit is what MauiProgram calls on its builder. It registers the IPopupService
// that DI hands to TrackMeterPageViewModel and MeterInstallPageViewModel, and returns the builder.
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
    {
        builder.Services.TryAddSingleton<IPopupService, PopupService>();
        return builder;
    }
}
