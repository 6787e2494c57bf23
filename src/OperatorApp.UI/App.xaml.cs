/*
 * Sets up the application: it forces the light theme, loads the XAML resources and merges the grid
 * templates into them, and wraps AppShell in the first window. On start, it reads the stored user
 * profile and sends the user to either the tracking page or registration. Tapping the title asks
 * whichever meter page is showing to display its full name.
 */
namespace OperatorApp.UI;

using System;
using System.Runtime.ExceptionServices;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Extensions.DependencyInjection;
using OperatorApp.Core.Dto;
using OperatorApp.Core.Interfaces;
using OperatorApp.UI.Views;



public partial class App : Microsoft.Maui.Controls.Application
{
    public App()
    {
        // The light theme is forced regardless of the device's system theme.
        Microsoft.Maui.Controls.Application.Current.UserAppTheme = Microsoft.Maui.ApplicationModel.AppTheme.Light;
         
        InitializeComponent();

        // The grid templates (the period filter among them) read the app's label styles while they
        // load, so they are merged once the XAML resources above exist.
        Resources.MergedDictionaries.Add(new OperatorApp.UI.ResourceDictionaries.GridControlTemplates());
    }

    protected override Microsoft.Maui.Controls.Window CreateWindow(Microsoft.Maui.IActivationState? activationState)
    {
        try
        {
            Console.WriteLine("[APP] Создание AppShell...");
            // Any exception while building the shell is written to the console and then rethrown,
            // so startup still fails visibly.
            var window = new Microsoft.Maui.Controls.Window(new AppShell());
            Console.WriteLine("[APP] AppShell создан успешно");
            return window;
        }
        catch (global::System.Exception ex)
        {
            Console.WriteLine($"[APP] Критическая ошибка создания AppShell: {ex}");
            throw;
        }
    }

    protected override async void OnStart()
    {
        base.OnStart();
        // Services are resolved from the handler's MauiContext, so this relies on the handler
        // being attached by the time OnStart runs.
        var navigationService = this.Handler!.MauiContext!.Services.GetService<OperatorApp.Core.Interfaces.INavigationService>();
        var userService = this.Handler!.MauiContext!.Services.GetService<OperatorApp.Core.Interfaces.IUserProfileService>();
        var log = this.Handler!.MauiContext!.Services.GetService<ILogger>();

        UserProfile operInfo = await userService.GetProfile();
        
        
        log.Warn("Старт приложения: ServerUrl: {0}", operInfo.ServerUrl);

        // The profile's Initialized flag picks the first page, and the absolute "//" route
        // replaces the navigation stack.
        if (operInfo.Initialized)
        {

            await navigationService.NavigateAsync("//TrackManPage");
        }
        else
        {
            await navigationService.NavigateAsync("//RegistrationPage");
        }
    }

    /// <summary>
    /// The current page is checked against the three meter page types in order, and pages of any
    /// other type are left unchanged.
    /// </summary>
    private void Title_Tapped(object sender, Microsoft.Maui.Controls.TappedEventArgs e)
    {
        if (Microsoft.Maui.Controls.Shell.Current.CurrentPage is TrackMeterPage trackMeterPage)
        {
            trackMeterPage.ShowFullName();
            return;
        }

        if (Microsoft.Maui.Controls.Shell.Current.CurrentPage is MeterRemovalPage meterRemovalPage)
        {
            meterRemovalPage.ShowFullName();
            return;
        }

        if (Microsoft.Maui.Controls.Shell.Current.CurrentPage is MeterInstallPage meterInstallPage)
        {
            meterInstallPage.ShowFullName();
        }
    }
}
