// Stand-in for the Android API surface (Android.Net, Android.Net.Wifi), not the real one: written
// from the app's callers in src/OperatorApp.UI/Droid, with only the members they call.
namespace Android.Net
{
    /// <summary>A URI (FileService hands a content URI from FileProvider to an intent).</summary>
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        internal Uri(string text, string filePath)
        {
            this.text = text;
            FilePath = filePath;
        }

        /// <summary>For a content URI from FileProvider: the file it stands for.</summary>
        internal string FilePath { get; }

        public override string ToString() => text;
    }
}

namespace Android.Net.Wifi
{
    /// <summary>
    /// Present only because PlatformFunc imports Android.Net.Wifi (a using needs the namespace to
    /// exist); the app calls no member of it.
    /// </summary>
    public sealed class WifiManager : Java.Lang.Object
    {
        WifiManager()
        {
        }
    }
}
