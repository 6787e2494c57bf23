// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// Callers: MeterPhotoDialog (XAML root <toolkit:Popup CanBeDismissedByTappingOutsideOfPopup="True">,
// code-behind derives from Popup and calls Close() from its close icon) and TrackTaskPage
// (this.ShowPopup(popup), see PopupExtensions). A Popup is a ContentView whose content the XAML sets;
// showing it puts it on a modal page over the calling page, and Close() takes that page away.
namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
    public static readonly BindableProperty CanBeDismissedByTappingOutsideOfPopupProperty =
        BindableProperty.Create(nameof(CanBeDismissedByTappingOutsideOfPopup), typeof(bool), typeof(Popup), true);

    /// <summary>When true, a tap outside the popup (or the back button) closes it.</summary>
    public bool CanBeDismissedByTappingOutsideOfPopup
    {
        get => (bool)GetValue(CanBeDismissedByTappingOutsideOfPopupProperty);
        set => SetValue(CanBeDismissedByTappingOutsideOfPopupProperty, value);
    }

    PopupPage host;

    public Popup()
    {
        // Centred over the page unless the XAML says otherwise.
        HorizontalOptions = LayoutOptions.Center;
        VerticalOptions = LayoutOptions.Center;
    }

    /// <summary>Closes the popup if it is shown: its modal page is popped from the navigation.</summary>
    public void Close()
    {
        var page = host;
        if (page is null)
            return;
        host = null;
        page.Detach();
        Pop(page);
    }

    internal void Open(Page page)
    {
        if (host is not null)
            return;
        host = new PopupPage(this) { BindingContext = page.BindingContext };
        Push(page, host);
    }

    // Navigation errors surface through the dispatcher's synchronization context, as an event
    // handler's would.
    static async void Push(Page page, PopupPage popupPage) =>
        await page.Navigation.PushModalAsync(popupPage, false);

    static async void Pop(PopupPage popupPage)
    {
        var modalStack = popupPage.Navigation.ModalStack;
        if (modalStack.Count > 0 && modalStack[modalStack.Count - 1] == popupPage)
            await popupPage.Navigation.PopModalAsync(false);
    }

    /// <summary>
    /// The modal page a shown popup sits on: a full-page tap area behind the popup closes it when
    /// CanBeDismissedByTappingOutsideOfPopup is set; the back button does the same.
    /// </summary>
    sealed class PopupPage : ContentPage
    {
        readonly Popup popup;
        readonly Grid root;

        public PopupPage(Popup popup)
        {
            this.popup = popup;
            var outside = new BoxView { Color = Colors.Transparent };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (_, _) => DismissFromOutside();
            outside.GestureRecognizers.Add(tap);

            root = new Grid { outside, popup };
            Content = root;
        }

        public void Detach() => root.Remove(popup);

        void DismissFromOutside()
        {
            if (popup.CanBeDismissedByTappingOutsideOfPopup)
                popup.Close();
        }

        protected override bool OnBackButtonPressed()
        {
            DismissFromOutside();
            return true;
        }
    }
}
