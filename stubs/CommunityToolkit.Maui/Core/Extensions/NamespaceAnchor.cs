// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// App.xaml.cs has `using CommunityToolkit.Maui.Core.Extensions;` but calls nothing from it. This
// internal, member-less type only makes that namespace exist so the using directive resolves.
namespace CommunityToolkit.Maui.Core.Extensions;

static class NamespaceAnchor
{
}
