using Microsoft.Maui.Controls;
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

/// <summary>
/// Base page of the app: once Shell has shown the page, its view model loads the page data.
/// </summary>
public class BaseContentPage : ContentPage
{
    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        // Shell has applied the query parameters before this point, so the view model sees them.
        if (BindingContext is BaseViewModel viewModel)
        {
            await viewModel.OnNavigatedTo();
        }
    }
}
