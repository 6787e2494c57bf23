/*
 * Registration order matters: the shared infrastructure comes first, then the app-wide singletons,
 * the mapping profiles, the validators, the transient view models and pages, and the platform
 * callback last. With Microsoft's container, the last registration of a service type is the one a
 * single resolve returns. A platform registration of a type already registered here therefore
 * replaces it. Build then freezes the collection.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.Messaging;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;
using OperatorApp.Core.Interfaces;
using OperatorApp.Infrastructure;
using OperatorApp.UI.Services;
using OperatorApp.UI.Validation;
using OperatorApp.UI.ViewModels;
using OperatorApp.UI.Views;

namespace OperatorApp.UI;

public static class MauiProgram
{
    /// <summary>
    /// Builds the app's container: the core services, the UI services, pages and view models, and
    /// then whatever the platform registers through registerPlatformServices (logger, files,
    /// notifications, media, environment).
    /// </summary>
    public static MauiApp CreateMauiApp(Action<MauiAppBuilder> registerPlatformServices)
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit();

        var services = builder.Services;

        services.RegisterInfrastructureServices();

        // The shared default instance is used, so code that calls WeakReferenceMessenger.Default
        // directly and code that gets the messenger injected talk to the same messenger; its weak
        // references let recipients be collected even when they never unregister.
        services.AddSingleton<IMessenger>(WeakReferenceMessenger.Default);
        services.AddSingleton<INavigationService, NavigationService>();
        services.AddSingleton<IDialogService, DialogService>();
        services.AddSingleton<SettingsService>();
        services.AddSingleton<NotifyService>();
        services.AddSingleton<VersioningService>();

        // AddAutoMapper reads the profiles in the assembly that holds MappingProfile.
        services.AddAutoMapper(typeof(MappingProfile));

        // Each validator is keyed by the view model it checks, so a view model gets its validator
        // by asking for IValidator of its own type in its constructor.
        services.AddTransient<IValidator<TrackMeterPageViewModel>, TrackMeterPageValidator>();
        services.AddTransient<IValidator<MeterInstallPageViewModel>, MeterInstallPageValidator>();
        services.AddTransient<IValidator<MeterRemovalPageViewModel>, MeterRemovalEntryValidator>();

        // Transient view models and pages are created anew on each resolve, so a page's state
        // lives only as long as that instance.
        services.AddTransient<RegistrationPageViewModel>();
        services.AddTransient<TrackManPageViewModel>();
        services.AddTransient<TrackTaskPageViewModel>();
        services.AddTransient<TrackMeterPageViewModel>();
        services.AddTransient<MeterRemovalPageViewModel>();
        services.AddTransient<MeterInstallPageViewModel>();
        services.AddTransient<NetworkSettingsPageViewModel>();
        services.AddTransient<AboutPageViewModel>();

        services.AddTransient<RegistrationPage>();
        services.AddTransient<TrackManPage>();
        services.AddTransient<TrackTaskPage>();
        services.AddTransient<TrackMeterPage>();
        services.AddTransient<MeterRemovalPage>();
        services.AddTransient<MeterInstallPage>();
        services.AddTransient<NetworkSettingsPage>();
        services.AddTransient<AboutPage>();

        // Runs after every shared registration, so the platform can add or replace services before
        // the app is built.
        registerPlatformServices(builder);

        return builder.Build();
    }
}
