using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

/// <summary>
/// Network Settings Page code-behind.
/// </summary>
public partial class NetworkSettingsPage : BaseContentPage
{
    /// <summary>
    /// Initializes the page and sets up the ViewModel.
    /// </summary>
    public NetworkSettingsPage()
    {
        InitializeComponent();
        // Each page instance creates its own view model, so settings state is not shared between
        // page instances.
        BindingContext = new NetworkSettingsViewModel();
    }
}
