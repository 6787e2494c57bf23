/*
 * Creates an HttpClient on Android's native message handler with a new cookie container, so
 * cookies persist across requests made with the same client but are not shared between clients.
 */
using System.Net;
using OperatorApp.Core.Interfaces;

namespace OperatorApp.UI.Droid.Services
{
    public class HttpHelper : IHttpHelper
    {
        public HttpClient CreateHttpClient()
        {
            var cookieContainer = new CookieContainer();
            var handler = new Xamarin.Android.Net.AndroidMessageHandler
            {
                CookieContainer = cookieContainer
            };
            return new HttpClient(handler);
        }
    }
}
