/*
 * Base for view models that show whether the server can be reached. The constructor creates a
 * ServerAccessProblemsViewModel child and subscribes to UpdateConnectionStatusEvent. Both those
 * messages and GetServerDataGuarded feed a ConnectionResult into that child. ShowSettingsCommand
 * navigates to "AboutPage".
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Layouts;
using OperatorApp.Core.Enums;
using OperatorApp.Core.Events;
using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;
using OperatorApp.UI.Views;

namespace OperatorApp.UI.ViewModels;

public abstract class ServerConnectionAwareBaseViewModel : BaseViewModel
{
    public bool SettingsVisible
    {
        get => _settingsVisible;
        set => SetProperty(ref _settingsVisible, value);
    }
    private bool _settingsVisible = true;

    public ICommand ShowSettingsCommand { get; set; }
    
    protected ServerConnectionAwareBaseViewModel(INavigationService navigationService, IMessenger eventAggregator) : base(navigationService, eventAggregator)
    {
        // The child is created before the handler is registered, so an incoming event always has a
        // target to update.
        ServerAccessStatus = new ServerAccessProblemsViewModel(EventAggregator);
        EventAggregator.Register<UpdateConnectionStatusEvent>(this, (obj, e) => UpdateServerAccessStatus(e.Value));
        ShowSettingsCommand = new Command(ShowSettings);
    }

    /// <summary>
    /// IsBusy is set around the awaited request. If the request throws, the exception propagates
    /// before the status is updated and before IsBusy is reset.
    /// </summary>
    protected async Task<TResult> GetServerDataGuarded<TResult>(Func<Task<ServerDataAccessResult<TResult>>> actualRequest) where TResult : class
    {
        IsBusy = true;
        var accessResult = await actualRequest();
        UpdateServerAccessStatus(accessResult.ConnectionResult);
        IsBusy = false;
        return accessResult.Value;
    }

    public ServerAccessProblemsViewModel ServerAccessStatus { get; }

    protected void UpdateServerAccessStatus(ConnectionResult connectionResult)
    {
        ServerAccessStatus.ConnectionResult = connectionResult;
    }

    protected void ShowSettings()
    {
        // The navigation task is not awaited, so ShowSettings returns before navigation completes.
        NavigationService.NavigateAsync("AboutPage");
    }
}
