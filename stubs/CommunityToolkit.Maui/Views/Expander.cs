// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// Caller: DetailExpander.xaml: <toolkit:Expander> with <toolkit:Expander.Header> and a body as its
// content, and a header element bound to IsExpanded of its ancestor of type toolkit:Expander.
// The header is always shown; tapping it toggles IsExpanded, and the body is shown only while
// IsExpanded is true.
namespace CommunityToolkit.Maui.Views;

public class Expander : ContentView
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander));

    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay);

    public Expander()
    {
        // The body is the ContentView's Content (what the XAML puts inside the element); the
        // template places the header above a presenter of that content.
        ControlTemplate = new ControlTemplate(() =>
        {
            var headerHost = new ContentView();
            headerHost.SetBinding(ContentView.ContentProperty, new Binding(nameof(Header), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (_, _) => IsExpanded = !IsExpanded;
            headerHost.GestureRecognizers.Add(tap);

            var body = new ContentPresenter();
            body.SetBinding(IsVisibleProperty, new Binding(nameof(IsExpanded), source: this));

            return new VerticalStackLayout { headerHost, body };
        });
    }

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }
}
