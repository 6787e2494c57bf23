/*
 * Hosts the track task list, handing the view model in as the binding context and passing each
 * tapped task to it.
 */
using OperatorApp.UI.ViewModels;
using OperatorApp.UI.Controls;
using OperatorApp.Core.Models;

namespace OperatorApp.UI.Views;

public partial class TrackManPage : BaseContentPage
{
    TrackManPageViewModel Model => (TrackManPageViewModel)BindingContext;
    public TrackManPage(TrackManPageViewModel viewModel)
    {
        // Set before the layout loads, so its bindings find this view model.
        BindingContext = viewModel;
        InitializeComponent();
    }

    private async void TasksList_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        // Taps on anything other than a track task are ignored.
        if (e.Item is TrackTask task)
        {
            await Model.TaskSelected(task);
        }
    }
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
    }
}
