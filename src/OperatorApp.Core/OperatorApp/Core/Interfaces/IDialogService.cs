/*
 * Shows alerts and confirmations in two styles: awaitable methods that return the choice as
 * Task<bool>, and void methods that pass the choice to a callback. Button captions default to OK,
 * Yes and No.
 */
using System;
using System.Threading.Tasks;

namespace OperatorApp.Core.Interfaces
{
    public interface IDialogService
    {
        Task ShowAlertAsync(string title, string message, string cancel = "OK");

        Task<bool> ShowConfirmationAsync(string title, string message, string accept = "Yes", string cancel = "No");

        void ShowAlert(string title, string message, string cancel = "OK");

        void ShowConfirmation(string title, string message, Action<bool> callback, string accept = "Yes", string cancel = "No");
    }
}
