using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using OperatorApp.UI.Resources.Styles;
using OperatorApp.UI.ViewModels;
using Microsoft.Maui.Dispatching;

namespace OperatorApp.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NetworkSettingsPage : BaseContentPage
    {
        public NetworkSettingsPage(NetworkSettingsPageModel model)
            : base(model)
        {
            // Must run before the Loaded handler reads vpnSwitch, which InitializeComponent
            // creates.
            InitializeComponent();

            // Initialize the ToggleSwitch visual state when the page is loaded
            this.Loaded += OnPageLoaded;
        }

        /// <summary>
        /// Runs on every Loaded event, not just the first, so the switch is re-synced to
        /// IsVpnEnabled each time the page is attached. If BindingContext is not a
        /// NetworkSettingsPageModel, the switch keeps its current state.
        /// </summary>
        private void OnPageLoaded(object sender, EventArgs e)
        {
            // Make sure the ToggleSwitch is properly initialized based on current VPN state
            if (BindingContext is NetworkSettingsPageModel viewModel)
            {
                // Force UI update to reflect current VPN state
                vpnSwitch.IsToggled = viewModel.IsVpnEnabled;
            }
        }
    }
}
