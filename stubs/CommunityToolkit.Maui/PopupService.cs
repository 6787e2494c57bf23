// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// The view models only take an IPopupService in their constructors and call nothing on it, so the
// service registered by UseMauiCommunityToolkit has no members.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui;

sealed class PopupService : IPopupService
{
}
