// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// DialogService.cs and NavigationService.cs have `using CommunityToolkit.Maui.Alerts;` but call no
// Toast or Snackbar. This internal, member-less type only makes that namespace exist so the using
// directives resolve.
namespace CommunityToolkit.Maui.Alerts;

static class NamespaceAnchor
{
}
