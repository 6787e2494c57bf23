/*
 * Code-behind for a registration page that lets the user pick a default server from a hidden
 * picker. Tapping the dropdown focuses the server name entry and shows the picker, which is sized
 * and opaque on WinUI and transparent elsewhere, then focuses it shortly after. Picking an item
 * hands it to the view model's default-server command and resets the picker.
 */
using System;
using OperatorApp.UI.ViewModels;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace OperatorApp.UI.Views
{
    public partial class RegistrationPage : BaseContentPage
    {
        public RegistrationPage(RegistrationPageViewModel viewModel)
        {
            // The view model is set before the XAML loads, so bindings resolve against it when
            // created.
            BindingContext = viewModel;
            InitializeComponent();

        }

        private RegistrationPageViewModel? Model => (RegistrationPageViewModel?)BindingContext;

        private void Entry_OnTextChanged(object? sender, TextChangedEventArgs e)
        {
        }

        private void ServerDropdown_OnTapped(object? sender, TappedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                ServerNameEntry.Focus();
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    AccsessServersPicker.Opacity = 1;
                    AccsessServersPicker.HeightRequest = 32;
                    AccsessServersPicker.IsVisible = true;
                }
                else
                {
                    AccsessServersPicker.Opacity = 0;
                    AccsessServersPicker.IsVisible = true;
                }

                // The 50 ms delay gives the picker time to become visible before Focus is called.
                Application.Current.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(50),
                    () => { AccsessServersPicker?.Focus(); });
            });
        }

        private void AccsessServersPicker_OnSelectedIndexChanged(object? sender, EventArgs e)
        {
            if (sender is Picker picker)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (DeviceInfo.Platform == DevicePlatform.WinUI)
                    {
                        AccsessServersPicker.IsVisible = false;
                    }

                    AccsessServersPicker?.Unfocus();
                });

                // A null Model skips the command entirely.
                Model?.SetDefaultServerCommand.Execute((AccessServer?)picker.SelectedItem);

                // Resetting to -1 lets a later pick of the same server raise SelectedIndexChanged
                // again.
                AccsessServersPicker.SelectedIndex = -1;
            }
        }

        private void VisualElement_OnFocused(object? sender, FocusEventArgs e)
        {
            // The flag is cleared only when a connection failure and ChooseDefaultServer are both
            // set.
            if (Model != null && Model.ConnectionFailure && Model.ChooseDefaultServer)
            {
                Model.ChooseDefaultServer = false;
            }
        }
    }
}
