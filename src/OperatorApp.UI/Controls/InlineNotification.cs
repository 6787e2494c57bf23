/*
 * Builds a borderless, rounded Border that holds one wrapping label. The label's text is bound to
 * this control's own Text property. AdjustColors picks the background from NotificationType. It
 * runs once in the constructor for the default type and again from the property-changed callback.
 * Any type other than Warning or Success gets the information colour.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Operator.Infrastructure.Enums;

namespace OperatorApp.UI.Controls;

/// <summary>
/// One-line notice in a coloured box: red for a warning or error, green for success, blue for
/// information.
/// </summary>
public class InlineNotification : ContentView
{
    /// <summary>
    /// Only this property has a change callback, since the colour must be set in code. Text reaches
    /// the label through its binding instead.
    /// </summary>
    public static readonly BindableProperty NotificationTypeProperty =
        BindableProperty.Create(nameof(NotificationType), typeof(NotificationType), typeof(InlineNotification), NotificationType.Information, BindingMode.OneWay, null, NotificationTypePropertyChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(InlineNotification), string.Empty, BindingMode.OneWay);

    /// <summary>
    /// Static, so every instance shares the same colour objects.
    /// </summary>
    private static readonly Color _warningBackgroundColor = Color.FromArgb("#F2BEBE");
    private static readonly Color _infoBackgroundColor = Color.FromArgb("#B0D7EF");
    private static readonly Color _successBackgroundColor = Color.FromArgb("#97d691");

    private readonly Border _container;

    public InlineNotification()
    {
        // Every instance carries the same AutomationId.
        AutomationId = "InlineNotificationView";

        var textLabel = new Label
        {
            FontSize = 14,
            LineBreakMode = LineBreakMode.WordWrap,
            Margin = new Thickness(12, 8),
            TextColor = Color.FromArgb("#383838"),
            VerticalOptions = LayoutOptions.Center
        };
        // The source is the control itself, not its BindingContext, so the label follows Text
        // whatever context the page sets.
        textLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

        _container = new Border
        {
            Padding = 0,
            StrokeThickness = 0,
            StrokeShape = new RoundRectangle { CornerRadius = 4 },
            Content = textLabel
        };
        // _container must exist before AdjustColors runs, because that method writes the
        // container's background.
        Content = _container;

        // Required because the change callback does not fire for the default value. Without this
        // call, a box left at Information would have no background.
        AdjustColors();
    }

    public NotificationType NotificationType
    {
        get => (NotificationType)GetValue(NotificationTypeProperty);
        set => SetValue(NotificationTypeProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// The callback is static, so the instance is recovered by casting the bindable object.
    /// </summary>
    private static void NotificationTypePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((InlineNotification)bindable).AdjustColors();
    }

    private void AdjustColors()
    {
        _container.BackgroundColor = NotificationType switch
        {
            NotificationType.Warning => _warningBackgroundColor,
            NotificationType.Success => _successBackgroundColor,
            _ => _infoBackgroundColor
        };
    }
}
