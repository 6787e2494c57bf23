/*
 * Event data carrying a notification's Action and Point as plain strings.
 */
using System;

namespace OperatorApp.Infrastructure.Utils;

public class NotificationEventArgs : EventArgs
{
    public  string Action { get; set; }
    public string Point { get; set; }
}
