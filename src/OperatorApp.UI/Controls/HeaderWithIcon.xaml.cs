/*
 * A MAUI header view that shows a text label, an icon image and a measures label, with bindable
 * properties so a page can bind to them. Each property-changed callback casts the bindable object
 * back to the view and assigns its CLR property, which writes straight into the named child
 * control from the XAML, so the child controls, not the bindable store, hold the visible state.
 * TextColor applies to both labels and ContentOpacity to all three children. The ImageStyle
 * default is looked up in the application resources while the type's static fields initialize, so
 * Application.Current must already hold "IconDarkFrameStyle" at that time.
 */
using Microsoft.Maui.Graphics;
using OperatorApp.Resources;

namespace OperatorApp.UI.Controls;

public partial class HeaderWithIcon : ContentView
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(
       propertyName: nameof(Text),
       returnType: typeof(string),
       declaringType: typeof(HeaderWithIcon),
       defaultValue: string.Empty,
       BindingMode.OneWay,
       propertyChanged: TextPropertyChanged);

    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
       propertyName: nameof(TextColor),
       returnType: typeof(Color),
       declaringType: typeof(HeaderWithIcon),
       defaultValue: Colors.Black,
       BindingMode.OneWay,
       propertyChanged: TextColorPropertyChanged);

    /// <summary>
    /// MAUI raises propertyChanged only when the value changes, so this 0.5 default is never pushed
    /// to the children; they keep their XAML opacity until a value is set.
    /// </summary>
    public static readonly BindableProperty ContentOpacityProperty = BindableProperty.Create(
      propertyName: nameof(ContentOpacity),
      returnType: typeof(double),
      declaringType: typeof(HeaderWithIcon),
      defaultValue: 0.5,
      BindingMode.OneWay,
      propertyChanged: OpacityPropertyChanged);

    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
      propertyName: nameof(ImageSource),
      returnType: typeof(string),
      declaringType: typeof(HeaderWithIcon),
      defaultValue: string.Empty,
      BindingMode.OneWay,
      propertyChanged: ImageSourcePropertyChanged);

    /// <summary>
    /// As with opacity, the true default does not call the callback, so the measures label keeps
    /// its XAML visibility until a value is set.
    /// </summary>
    public static readonly BindableProperty ShowMeasuresProperty = BindableProperty.Create(
      propertyName: nameof(ShowMeasures),
      returnType: typeof(bool),
      declaringType: typeof(HeaderWithIcon),
      defaultValue: true,
      BindingMode.OneWay,
      propertyChanged: ShowMeasuresPropertyChanged);

    public static readonly BindableProperty LayoutPaddingProperty = BindableProperty.Create(
      propertyName: nameof(LayoutPadding),
      returnType: typeof(Thickness),
      declaringType: typeof(HeaderWithIcon),
      defaultValue: new Thickness(0),
      BindingMode.OneWay,
      propertyChanged: LayoutPaddingPropertyChanged);

    public static readonly BindableProperty ImageStyleProperty = BindableProperty.Create(
      propertyName: nameof(ImageStyle),
      returnType: typeof(Style),
      declaringType: typeof(HeaderWithIcon),
      defaultValue: Application.Current.Resources["IconDarkFrameStyle"],
      BindingMode.OneWay,
      propertyChanged: ImageStylePropertyChanged);

    private static void ImageStylePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // A null style falls back to the application's "IconDarkFrameStyle", so clearing a binding
        // restores the dark icon frame instead of leaving the icon unstyled.
        var value = (Style)newvalue ?? Application.Current.Resources["IconDarkFrameStyle"];
        ((HeaderWithIcon)bindable).ImageStyle = value;
    }

    private static void ShowMeasuresPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // A null value hides the measures label, even though the property's default is true.
        var value = (bool?)(newvalue) ?? false;
        ((HeaderWithIcon)bindable).ShowMeasures = value;
    }

    private static void ImageSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((HeaderWithIcon)bindable).ImageSource = Convert.ToString(newvalue);
    }

    private static void TextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((HeaderWithIcon)bindable).Text = Convert.ToString(newvalue);
    }

    private static void TextColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((HeaderWithIcon)bindable).TextColor = (Color)newvalue;
    }

    private static void OpacityPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((HeaderWithIcon)bindable).ContentOpacity = Convert.ToDouble(newvalue);
    }
    private static void LayoutPaddingPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        ((HeaderWithIcon)bindable).LayoutPadding = (Thickness)(newvalue);
    }

    public HeaderWithIcon()
    {
        // Must run before any property setter, because every setter dereferences the child
        // controls that InitializeComponent creates.
        InitializeComponent();
    }

    public string Text
    {
        get => TextLabel.Text;
        set => TextLabel.Text = value;
    }

    public Color TextColor
    {
        get => TextLabel.TextColor;
        set { TextLabel.TextColor = value; MeasuresLabel.TextColor = value;}
    }

    public double ContentOpacity
    {
        // The getter reports only the text label's opacity. The setter keeps all three children
        // equal, for example 0.3 on each.
        get => TextLabel.Opacity;
        set
        {
            TextLabel.Opacity = value;
            IconImage.Opacity = value;
            MeasuresLabel.Opacity = value;
        }
    }

    public string ImageSource
    {
        // Returns the image source object's string form, which need not equal the file name that
        // was passed to the setter.
        get => IconImage.Source.ToString();
        set => IconImage.Source = Microsoft.Maui.Controls.ImageSource.FromFile(value);
    }

    public bool ShowMeasures
    {
        get => MeasuresLabel.IsVisible;
        set => MeasuresLabel.IsVisible = value;
    }

    public Thickness LayoutPadding
    {
        get => LayoutView.Padding;
        set => LayoutView.Padding = value;
    }

    public Object ImageStyle
    {
        get => IconImage.Style;
        // The property is typed Object, but the setter casts the value to Style before assigning
        // it to the icon.
        set => IconImage.Style = (Style)value;
    }
}
