/*
 * Android implementation of the platform interface; Ping completes with true without reading the
 * address or invoking addServers.
 */
using Android.Content;
using Android.Net.Wifi;
using OperatorApp.Core.Interfaces;
using System.Net.NetworkInformation;

namespace OperatorApp.UI.Droid.Services
{
    public class PlatformFunc : IPlatformFunc
    {
        public async Task<bool> Ping(string address, Action addServers)
        {
            return true;
        }

    }
}
