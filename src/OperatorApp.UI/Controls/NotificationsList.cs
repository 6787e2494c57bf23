/*
 * Shows one InlineNotification per item of Messages through BindableLayout, stacked vertically.
 * Each box takes the item itself as its text. Every box's type is bound to this list's
 * NotificationType, so changing it recolours all the boxes at once.
 */
using System.Collections;
using Operator.Infrastructure.Enums;

namespace OperatorApp.UI.Controls;

/// <summary>
/// A column of InlineNotification boxes, one per message, all of the same NotificationType.
/// </summary>
public class NotificationsList : ContentView
{
    /// <summary>
    /// Defaults to null, which shows no boxes.
    /// </summary>
    public static readonly BindableProperty MessagesProperty =
        BindableProperty.Create(nameof(Messages), typeof(IEnumerable), typeof(NotificationsList), null, BindingMode.OneWay);

    public static readonly BindableProperty NotificationTypeProperty =
        BindableProperty.Create(nameof(NotificationType), typeof(NotificationType), typeof(NotificationsList), NotificationType.Information, BindingMode.OneWay);

    public NotificationsList()
    {
        var messagesLayout = new VerticalStackLayout { Spacing = 4 };
        // The source is the list itself, so Messages is read from this control and not from the
        // inherited BindingContext.
        messagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(Messages), source: this));
        BindableLayout.SetItemTemplate(messagesLayout, new DataTemplate(() =>
        {
            var notification = new InlineNotification();
            // "." binds to the item, which is each box's BindingContext.
            notification.SetBinding(InlineNotification.TextProperty, new Binding("."));
            // The template captures this list as the binding source, so each box follows the
            // list's NotificationType rather than anything on its item.
            notification.SetBinding(InlineNotification.NotificationTypeProperty, new Binding(nameof(NotificationType), source: this));
            return notification;
        }));
        Content = messagesLayout;
    }

    public IEnumerable Messages
    {
        get => (IEnumerable)GetValue(MessagesProperty);
        set => SetValue(MessagesProperty, value);
    }

    public NotificationType NotificationType
    {
        get => (NotificationType)GetValue(NotificationTypeProperty);
        set => SetValue(NotificationTypeProperty, value);
    }
}
