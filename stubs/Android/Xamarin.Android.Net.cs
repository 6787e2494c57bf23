// Stand-in for the Android API surface (Xamarin.Android.Net), not the real one: written from the
// app's callers in src/OperatorApp.UI/Droid, with only the members they call.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    /// <summary>
    /// The HTTP handler the app's clients use (HttpHelper sets its CookieContainer). Here it is a
    /// real HttpClientHandler, so requests go out through .NET's own stack.
    /// </summary>
    public class AndroidMessageHandler : HttpClientHandler
    {
    }
}
