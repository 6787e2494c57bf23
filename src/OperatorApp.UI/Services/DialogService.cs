using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Interfaces;
using System;
using System.Threading.Tasks;

namespace OperatorApp.UI.Services
{
    /// <summary>
    /// IDialogService implementation. Alerts and confirmations are shown over the current Shell
    /// page, and a confirmation reports the user's choice.
    /// </summary>
    public class DialogService : IDialogService
    {
        public async Task ShowAlertAsync(string title, string message, string cancel = "OK")
        {
            await Shell.Current.DisplayAlert(title, message, cancel);
        }

        public async Task<bool> ShowConfirmationAsync(string title, string message, string accept = "Yes", string cancel = "No")
        {
            // True when the user taps accept, false for cancel.
            return await Shell.Current.DisplayAlert(title, message, accept, cancel);
        }

        public void ShowAlert(string title, string message, string cancel = "OK")
        {
            // Not awaited: the alert stays open after this returns.
            _ = ShowAlertAsync(title, message, cancel);
        }

        public async void ShowConfirmation(string title, string message, Action<bool> callback, string accept = "Yes", string cancel = "No")
        {
            callback(await ShowConfirmationAsync(title, message, accept, cancel));
        }
    }
}
