using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using OperatorApp.Core.Interfaces;
using System;
using System.Threading.Tasks;

namespace OperatorApp.UI.Services
{
    /// <summary>
    /// IDialogService implementation. Alerts show nothing here and confirmations resolve without
    /// user input.
    /// </summary>
    public class DialogService : IDialogService
    {
        public async Task ShowAlertAsync(string title, string message, string cancel = "OK")
        {
        }

        public async Task<bool> ShowConfirmationAsync(string title, string message, string accept = "Yes", string cancel = "No")
        {
            // Confirmation always reports false, so callers take their cancel path.
            return false;
        }

        public void ShowAlert(string title, string message, string cancel = "OK")
        {
        }

        public void ShowConfirmation(string title, string message, Action<bool> callback, string accept = "Yes", string cancel = "No")
        {
        }
    }
}
