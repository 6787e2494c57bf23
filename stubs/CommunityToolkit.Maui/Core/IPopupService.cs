// Stand-in for the CommunityToolkit.Maui library (not the real one), written from the app's callers.
// TrackMeterPageViewModel and MeterInstallPageViewModel receive an IPopupService through DI and pass
// it to their base class; no caller invokes a member on it, so it declares none.
namespace CommunityToolkit.Maui.Core;

public interface IPopupService
{
}
