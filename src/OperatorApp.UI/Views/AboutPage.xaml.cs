/*
 * Page whose bindings resolve against the view model passed to its constructor.
 */
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

public partial class AboutPage : BaseContentPage
{
    public AboutPage(AboutPageViewModel viewModel)
    {
        // Set before InitializeComponent so XAML bindings find the view model immediately.
        BindingContext = viewModel;

        InitializeComponent();
    }
}
