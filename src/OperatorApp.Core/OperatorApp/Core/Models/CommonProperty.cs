/*
 * Row model for a name/value property list. When IsTelNumber is true, its command opens the phone
 * dialer with the value's text.
 */
using System.Collections.Generic;
using System.Windows.Input;

using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;

namespace OperatorApp.Core.Models
{
    public class CommonProperty
    {
        public string PropName { get; set; }
        public object PropValue { get; set; }
        public bool IsButtonVisible { get; set; }
        public bool IsOneCell { get; set; }
        public bool IsTelNumber { get; set; }
        public List<string> ExtendedValue { get; set; }
        public ICommand CallTelNumberCommand { get; set; }

        public CommonProperty()
        {
            // CanExecute reads IsTelNumber whenever it is queried, but setting that property
            // raises nothing, so bound controls do not refresh on their own.
            CallTelNumberCommand = new Command(CallTelNumber, () => IsTelNumber);
        }

        private void CallTelNumber()
        {
            PhoneDialer.Default.Open(PropValue?.ToString());
        }
    }
}
