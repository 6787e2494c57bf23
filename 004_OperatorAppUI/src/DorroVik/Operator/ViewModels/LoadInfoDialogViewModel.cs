using DorroVik.Operator.Views;
using OperatorApp.Core.Models;
using OperatorApp.Core.Interfaces;
using OperatorApp.UI.ViewModels;
using OperatorApp.Resources;
using CommunityToolkit.Mvvm.Messaging;
using System.Windows.Input;
using OperatorApp.Core.Models.Filters;
using AutoMapper;
using OperatorApp.Core.Models.QueryParameters;
using OperatorApp.Core.Interfaces.Entities.Models;
using OperatorApp.Core.Models.Grouping;
using CommunityToolkit.Mvvm.Input;
using OperatorApp.Core.Events.Grouping;

namespace DorroVik.Operator.ViewModels;

/// <summary>
/// Every lifecycle hook here completes at once, and none of the constructor's injected services is
/// stored, so MeterFilterCommand and Operator stay unset unless assigned elsewhere.
/// </summary>
public class LoadInfoDialogViewModel : BaseViewModel
{
    public TrackOperator Operator { get; set; }

    public ICommand MeterFilterCommand { get; }

    public LoadInfoDialogViewModel(
        INavigationService navigationService,
        IMessenger eventAggregator,
        IMapper mapper,
        ITasksDataService tasksDataService)
        : base(
            navigationService,
            eventAggregator)
    {
        // Title comes from the resource file, so it follows the app's culture.
        Title = MainResourceFile.TrackMan;
    }

    protected override async Task DoConcreteNavigatedFrom(NavigationParameters parameters)
    {
        await Task.CompletedTask;
    }

    protected override async Task DoConcreteNavigatedTo(NavigationParameters parameters)
    {
        await Task.CompletedTask;
    }

    protected override async Task ReloadData(bool forceUpdate = false)
    {

        await Task.CompletedTask;
    }

    /// <summary>
    /// Always true, so the dialog can always be closed.
    /// </summary>
    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {

    }
}
