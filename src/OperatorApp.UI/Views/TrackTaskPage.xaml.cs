/*
 * Page that builds its XAML layout, then binds it to the given view model.
 */
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

public partial class TrackTaskPage : BaseContentPage
{

    public TrackTaskPage(TrackTaskPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }
}
