// Stand-in for the Android API surface (Android.OS), not the real one: written from the app's
// callers in src/OperatorApp.UI/Droid, with only the members they call.
using System;
using AndroidStandIn;

namespace Android.OS
{
    /// <summary>Saved instance state handed to Activity.OnCreate (MainActivity). Holds nothing here.</summary>
    public sealed class Bundle : Java.Lang.Object
    {
    }

    /// <summary>A window token (View.WindowToken, InputMethodManager.HideSoftInputFromWindow).</summary>
    public interface IBinder
    {
    }

    /// <summary>API levels the app compares against (AndroidNotificationManager).</summary>
    public enum BuildVersionCodes
    {
        O = 26,
        S = 31,
        /// <summary>Android 16: the level whose behaviour this stand-in follows (see Build.VERSION.SdkInt).</summary>
        Baklava = 36,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The OS release the app runs on. The stand-in runs on this machine's OS, so this is
            /// that OS's version (AndroidEnvironmentService.OsVersion).
            /// </summary>
            public static string Release
            {
                get
                {
                    var v = System.Environment.OSVersion.Version;
                    return v.Build >= 0 ? v.ToString(3) : v.ToString(2);
                }
            }

            /// <summary>
            /// The API level whose rules the stand-in enforces: notification channels must exist
            /// before posting (O+) and PendingIntents must state their mutability (S+), as on the
            /// Android 16 that net10.0-android targets (AndroidNotificationManager).
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Baklava;
        }
    }

    /// <summary>Android.OS.Environment: the device's fixed folders, under the app-data root.</summary>
    public static class Environment
    {
        /// <summary>"/data" on a device; here the folder "data" under the app-data root (LogManager, AndroidEnvironmentService use its Name).</summary>
        public static Java.IO.File DataDirectory => new Java.IO.File(System.IO.Path.Combine(AppData.Root, "data"));

        /// <summary>The type name of the pictures folder, for Context.GetExternalFilesDir (MediaServiceImplementation).</summary>
        public const string DirectoryPictures = "Pictures";
    }

    /// <summary>Flags for PowerManager.NewWakeLock (BackgroundReceiver).</summary>
    public enum WakeLockFlags
    {
        Partial = 1,
    }

    /// <summary>The power service (Context.PowerService), handing out wake locks (BackgroundReceiver).</summary>
    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag)
        {
            if (tag == null) throw new ArgumentNullException(nameof(tag));
            return new WakeLock(levelAndFlags, tag);
        }

        /// <summary>
        /// A reference-counted wake lock, as Android's default: each Acquire needs a Release, and a
        /// Release with nothing held throws ("under-locked"). Nothing sleeps here, so holding it only
        /// is recorded.
        /// </summary>
        public sealed class WakeLock : Java.Lang.Object
        {
            readonly WakeLockFlags flags;
            readonly string tag;
            int count;

            internal WakeLock(WakeLockFlags flags, string tag)
            {
                this.flags = flags;
                this.tag = tag;
            }

            public void Acquire()
            {
                int now;
                lock (this) now = ++count;
                StandInLog.Add("wakelock", $"{flags} wake lock '{tag}' acquired (held {now})");
            }

            public void Release()
            {
                int now;
                lock (this)
                {
                    if (count == 0)
                        throw new InvalidOperationException($"WakeLock under-locked {tag}");
                    now = --count;
                }
                StandInLog.Add("wakelock", $"{flags} wake lock '{tag}' released (held {now})");
            }
        }
    }
}
