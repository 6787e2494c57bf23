using CommunityToolkit.Maui.Converters;
using System;
using System.Collections.Generic;

using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Layouts;
using OperatorApp.UI.ResourceDictionaries;

namespace OperatorApp.UI.Controls;

using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using OperatorApp.UI.ResourceDictionaries;


public partial class DetailExpander : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DetailExpander"/> class.
    /// </summary>
    public DetailExpander()
    {
        // Builds the XAML tree, where the header underline is shown only while the ancestor
        // Expander's IsExpanded is true.
        InitializeComponent();
    }

    /// <summary>
    /// Bindable property for the <see cref="HeaderWithIcon.Text"/>
    /// </summary>
    public static readonly BindableProperty TextProperty =
    BindableProperty.Create(nameof(HeaderWithIcon.Text), typeof(string), typeof(HeaderWithIcon), "", BindingMode.TwoWay, propertyChanged: TextPropertyChanged);

    /// <summary>
    /// Bindable property for the <see cref="HeaderWithIcon.TextColor"/>
    /// </summary>
    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(nameof(HeaderWithIcon.TextColor), typeof(Color), typeof(HeaderWithIcon), Colors.Black, BindingMode.TwoWay, propertyChanged: TextColorPropertyChanged);


    /// <summary>
    /// Bindable property for the <see cref="HeaderWithIcon.ContentOpacity"/>
    /// </summary>
    public static readonly BindableProperty ContentOpacityProperty =
        BindableProperty.Create(nameof(HeaderWithIcon.ContentOpacity), typeof(double), typeof(HeaderWithIcon), 0.5, BindingMode.TwoWay, propertyChanged: OpacityPropertyChanged);


    /// <summary>
    /// Bindable property for the <see cref="HeaderWithIcon.ImageSource"/>
    /// </summary>
    public static readonly BindableProperty ImageSourceProperty =
        BindableProperty.Create(nameof(HeaderWithIcon.ImageSource), typeof(string), typeof(HeaderWithIcon), "", BindingMode.TwoWay, propertyChanged: ImageSourcePropertyChanged);

    /// <summary>
    /// Bindable property for the <see cref="HeaderWithIcon.ShowMeasures"/>
    /// </summary>
    public static readonly BindableProperty ShowMeasuresProperty =
        BindableProperty.Create(nameof(HeaderWithIcon.ShowMeasures), typeof(bool), typeof(HeaderWithIcon), true, BindingMode.TwoWay, propertyChanged: ShowMeasuresPropertyChanged);

    /// <summary>
    /// Bindable property for the <see cref="HeaderWithIcon.LayoutPadding"/>
    /// </summary>
    public static readonly BindableProperty LayoutPaddingProperty =
        BindableProperty.Create(nameof(HeaderWithIcon.LayoutPadding), typeof(Thickness), typeof(HeaderWithIcon), new Thickness(0), BindingMode.TwoWay, propertyChanged: LayoutPaddingPropertyChanged);

    /// <summary>
    /// The default is read from the application resources when this type is first initialised, so
    /// the IconDarkFrameStyle key must already be loaded into Application.Current by then.
    /// </summary>
    public static readonly BindableProperty ImageStyleProperty =
        BindableProperty.Create(
            nameof(HeaderWithIcon.ImageStyle),
            typeof(Style),
            typeof(HeaderWithIcon),
            Application.Current.Resources["IconDarkFrameStyle"],
            BindingMode.TwoWay,
            propertyChanged: ImageStylePropertyChanged);

    /// <summary>
    /// Static callbacks get the changed object as a BindableObject; each one copies the new value
    /// onto the matching instance property only when that object is a HeaderWithIcon, so on a
    /// DetailExpander the value is just kept.
    /// </summary>
    private static void ImageStylePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        // A null style falls back to the same IconDarkFrameStyle resource used as the default, so
        // clearing the binding restores the dark icon frame.
        control?.ImageStyle = (Style)newvalue ?? (Style)Application.Current.Resources["IconDarkFrameStyle"];
    }

    private static void ShowMeasuresPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        // A null value becomes false through GetValueOrDefault rather than throwing on unboxing.
        control?.ShowMeasures = ((bool?)newvalue).GetValueOrDefault();
    }

    private static void ImageSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        // Convert.ToString turns null into an empty string, so the image source is never set to
        // null here.
        control?.ImageSource = Convert.ToString(newvalue);
    }

    private static void TextPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        // Null text likewise becomes an empty string, matching the registered default.
        control?.Text = Convert.ToString(newvalue);
    }

    private static void TextColorPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        control?.TextColor = (Color)newvalue;
    }

    private static void OpacityPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        control?.ContentOpacity = Convert.ToDouble(newvalue);
    }

    private static void LayoutPaddingPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        var control = bindable as HeaderWithIcon;
        control?.LayoutPadding = (Thickness)newvalue;
    }
}
