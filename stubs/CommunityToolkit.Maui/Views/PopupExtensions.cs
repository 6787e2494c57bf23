// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// Caller: TrackTaskPage.OutstationCancelRequest_Clicked calls this.ShowPopup(popup) (with
// `using CommunityToolkit.Maui.Views;`) and does not wait for it.
namespace CommunityToolkit.Maui.Views;

public static class PopupExtensions
{
    /// <summary>Shows the popup over the page; it stays until Close() or a dismissing tap.</summary>
    public static void ShowPopup(this Page page, Popup popup) => popup.Open(page);
}
