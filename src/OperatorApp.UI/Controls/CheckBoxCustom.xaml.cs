/*
 * A tappable check box view whose bindable properties pass their values into elements from its
 * XAML. Tapping flips IsChecked, which cross-fades two images over 100 ms, and then raises tapped.
 * Text is read and written directly on the CheckBoxText label, and NotificationType lives in a
 * field that its bindable property's change callback sets.
 */
using System;
using System.Threading.Tasks;
using Operator.Infrastructure.Enums;


namespace OperatorApp.UI.Controls;

[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class CheckBoxCustom : ContentView
{
    public static readonly BindableProperty NotificationTypeProperty =
        BindableProperty.Create(nameof(NotificationType), typeof(NotificationType), typeof(CheckBoxCustom), NotificationType.Information, BindingMode.OneWay, null, NotificationTypePropertyChanged);

    public static readonly BindableProperty TextProperty =
        BindableProperty.Create("Text", typeof(string), typeof(CheckBoxCustom), "", BindingMode.OneWay, propertyChanged: TextPropertyChanged);

    /// <summary>
    /// TwoWay, so a toggle made by a tap flows back to a bound source.
    /// </summary>
    public static readonly BindableProperty IsCheckedProperty =
        BindableProperty.Create("IsChecked", typeof(bool), typeof(CheckBoxCustom), false, BindingMode.TwoWay, propertyChanged: IsCheckedPropertyChanged);

    private NotificationType _notificationType;

    /// <summary>
    /// Convert.ToString turns a null new value into an empty string before it reaches the label.
    /// </summary>
    private static void TextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((CheckBoxCustom)bindable).Text = Convert.ToString(newvalue);

    }

    public event EventHandler tapped;

    public bool IsChecked
    {
        get => (bool)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    static void NotificationTypePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((CheckBoxCustom)bindable).NotificationType = (NotificationType)newvalue;
    }
    static void IsCheckedPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        CheckBoxCustom checkBox = (CheckBoxCustom)bindable;

        // Reads the property rather than newvalue, since both hold the new state by callback time.
        // The two fades start together and are discarded rather than awaited, so the callback
        // returns at once while they run.
        if (checkBox.IsChecked == true)
        {
            _ = Task.WhenAll(checkBox.aciveImage.FadeTo(1d, 100), checkBox.inActiveImage.FadeTo(0, 100));
        }
        else
        {
            _ = Task.WhenAll(checkBox.aciveImage.FadeTo(0, 100), checkBox.inActiveImage.FadeTo(1d, 100));
        }

    }
    public CheckBoxCustom()
    {

        InitializeComponent();
    }

    public NotificationType NotificationType
    {
        get => _notificationType;
        set
        {
            // Stores only a changed value, so assigning the same type again skips AdjustColors.
            if (_notificationType != value)
            {
                _notificationType = value;
                AdjustColors();
            }
        }
    }


    public string Text
    {
        get => CheckBoxText.Text;
        set => CheckBoxText.Text = value;
    }

    private void AdjustColors()
    {
    
    }

    private static Microsoft.Maui.Graphics.Color _warningBackgroundColor = Microsoft.Maui.Graphics.Color.FromHex("#F2BEBE");
    private static Microsoft.Maui.Graphics.Color _infoBackgroundColor = Microsoft.Maui.Graphics.Color.FromHex("#B0D7EF");
    private static Microsoft.Maui.Graphics.Color _successBackgroundColor = Microsoft.Maui.Graphics.Color.FromHex("#97d691");

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {


        // Assigning through the property runs IsCheckedPropertyChanged and updates any TwoWay
        // binding before subscribers hear of the tap.
        IsChecked = !IsChecked;

        // Handlers receive this control as sender and the tap's own EventArgs.
        if (tapped != null)
            tapped(this, e);

    }
}
