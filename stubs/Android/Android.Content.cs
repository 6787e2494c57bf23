// Stand-in for the Android API surface (Android.Content, Android.Content.PM, Android.Content.Res),
// not the real one: written from the app's callers in src/OperatorApp.UI/Droid, with only the
// members they call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content.PM;
using AndroidStandIn;

namespace Android.Content
{
    /// <summary>
    /// The app's context. Every context of the process shares the same folders (under the app-data
    /// root), the same system services and the same package.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string PowerService = "power";

        static readonly object servicesLock = new object();
        static Android.App.NotificationManager notificationManager;
        static Android.OS.PowerManager powerManager;
        static Android.Views.InputMethods.InputMethodManager inputMethodManager;

        /// <summary>
        /// The app's folder for files of the given type on external storage; on a device
        /// /storage/emulated/0/Android/data/PACKAGE/files/TYPE, here APPDATA/external/files/TYPE.
        /// Created if missing, as Android does (LogManager, AndroidEnvironmentService).
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = Path.Combine(AppData.Root, "external", "files");
            if (!string.IsNullOrEmpty(type))
                dir = Path.Combine(dir, type);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        /// <summary>
        /// The system service of that name (notification, power, input_method), one per process;
        /// null for a name the stand-in has no service for, as Android returns for an unknown name.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            lock (servicesLock)
            {
                switch (name)
                {
                    case NotificationService:
                        return notificationManager ??= new Android.App.NotificationManager();
                    case PowerService:
                        return powerManager ??= new Android.OS.PowerManager();
                    case InputMethodService:
                        return inputMethodManager ??= new Android.Views.InputMethods.InputMethodManager();
                    default:
                        return null;
                }
            }
        }

        /// <summary>The app's package: the assembly that holds the Application subclass.</summary>
        public string PackageName => Android.App.Application.PackageAssembly.GetName().Name;

        public PackageManager PackageManager => new PackageManager(Android.App.Application.PackageAssembly);

        /// <summary>
        /// There is no other app here to take the intent: it is printed and recorded. As on Android,
        /// a context that is not an activity must ask for a new task.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            if (!(this is Android.App.Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new InvalidOperationException(
                    "Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            StandInLog.Add("intent", "start activity: " + intent);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x00000001,
        NewTask = 0x10000000,
    }

    /// <summary>An intent: action, target component, data, MIME type, flags and string extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        string action;
        readonly string component;
        Android.Net.Uri data;
        string type;
        ActivityFlags flags;
        readonly SortedDictionary<string, string> extras = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public Intent(string action)
        {
            this.action = action;
        }

        /// <summary>An explicit intent for the activity class (AndroidNotificationManager: MainActivity).</summary>
        public Intent(Context packageContext, Type type)
        {
            if (packageContext == null) throw new ArgumentNullException(nameof(packageContext));
            if (type == null) throw new ArgumentNullException(nameof(type));
            component = packageContext.PackageName + "/" + type.FullName;
        }

        Intent(Intent other)
        {
            action = other.action;
            component = other.component;
            data = other.data;
            type = other.type;
            flags = other.flags;
            foreach (var kv in other.extras) extras[kv.Key] = kv.Value;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent SetAction(string action)
        {
            this.action = action;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            this.flags = flags;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            this.data = data;
            this.type = type;
            return this;
        }

        internal ActivityFlags Flags => flags;

        internal Intent Copy() => new Intent(this);

        /// <summary>What Android's Intent.filterEquals compares: everything but the extras and flags.</summary>
        internal string FilterKey => $"{action}|{component}|{data}|{type}";

        internal void ReplaceExtrasWith(Intent other)
        {
            extras.Clear();
            foreach (var kv in other.extras) extras[kv.Key] = kv.Value;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (action != null) parts.Add("act=" + action);
            if (data != null)
            {
                parts.Add("dat=" + data);
                if (data.FilePath != null) parts.Add("file=" + data.FilePath);
            }
            if (type != null) parts.Add("typ=" + type);
            if (flags != 0) parts.Add("flg=" + flags);
            if (component != null) parts.Add("cmp=" + component);
            if (extras.Count > 0)
                parts.Add("extras={" + string.Join(", ", extras.Select(kv => kv.Key + "=" + kv.Value)) + "}");
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    /// <summary>Base of broadcast receivers (BackgroundReceiver); whoever sends the broadcast calls OnReceive.</summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>Marks a broadcast receiver for the manifest (BackgroundReceiver). Metadata only.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }
}

namespace Android.Content.PM
{
    /// <summary>Configuration changes an activity handles itself (MainActivity's [Activity]).</summary>
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x0080,
        ScreenLayout = 0x0100,
        UiMode = 0x0200,
        ScreenSize = 0x0400,
        SmallestScreenSize = 0x0800,
        Density = 0x1000,
    }

    /// <summary>Flags for GetPackageInfo; the app passes 0 (none).</summary>
    [Flags]
    public enum PackageInfoFlags
    {
    }

    /// <summary>Knows the one installed package: the app's own assembly.</summary>
    public class PackageManager : Java.Lang.Object
    {
        readonly Assembly package;

        internal PackageManager(Assembly package)
        {
            this.package = package;
        }

        /// <summary>
        /// The version comes from the app assembly, as the manifest's versionName comes from the
        /// app project: its informational version (without a "+commit" suffix), else its version
        /// (AndroidEnvironmentService.AppVersion).
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var name = package.GetName();
            if (packageName != name.Name)
                throw new NameNotFoundException(packageName);
            var informational = package.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            var version = !string.IsNullOrEmpty(informational)
                ? informational.Split('+')[0]
                : name.Version?.ToString();
            return new PackageInfo(name.Name, version);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public class PackageInfo : Java.Lang.Object
    {
        internal PackageInfo(string packageName, string versionName)
        {
            PackageName = packageName;
            VersionName = versionName;
        }

        public string PackageName { get; }

        public string VersionName { get; }
    }
}

namespace Android.Content.Res
{
    /// <summary>A colour per view state; the app only makes single-colour lists (MainApplication's entry tint).</summary>
    public class ColorStateList : Java.Lang.Object
    {
        readonly Android.Graphics.Color color;

        ColorStateList(Android.Graphics.Color color)
        {
            this.color = color;
        }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);

        public override string ToString() => "ColorStateList(" + color + ")";
    }
}
