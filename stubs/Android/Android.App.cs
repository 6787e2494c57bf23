// Stand-in for the Android API surface (Android.App), not the real one: written from the app's
// callers in src/OperatorApp.UI/Droid, with only the members they call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidStandIn;

namespace Android.App
{
    /// <summary>Manifest data of the application class (MainApplication). Metadata only.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool UsesCleartextTraffic { get; set; }
    }

    /// <summary>Manifest data of an activity (MainActivity). Metadata only.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    /// <summary>
    /// The application. The last one constructed is the process's application context
    /// (Application.Context); its assembly is the app's package.
    /// </summary>
    public class Application : Android.Content.Context
    {
        static readonly object currentLock = new object();
        static Application current;

        public Application()
        {
            lock (currentLock) current = this;
            AppData.UseFilesFolderAsDocuments();
        }

        /// <summary>The constructor Android's runtime calls (MainApplication's base call); there is no JNI handle here.</summary>
        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            lock (currentLock) current = this;
            AppData.UseFilesFolderAsDocuments();
        }

        /// <summary>
        /// The application context. Read before any application was constructed, it is a plain
        /// Application whose package is the entry assembly.
        /// </summary>
        public static Android.Content.Context Context
        {
            get
            {
                lock (currentLock)
                    return current ??= new Application();
            }
        }

        /// <summary>What Android calls once the application object exists.</summary>
        public virtual void OnCreate()
        {
            StandInLog.Add("app", GetType().FullName + " created");
        }

        internal static Assembly PackageAssembly
        {
            get
            {
                Application app;
                lock (currentLock) app = current;
                if (app != null && app.GetType() != typeof(Application))
                    return app.GetType().Assembly;
                return Assembly.GetEntryAssembly() ?? typeof(Application).Assembly;
            }
        }
    }

    /// <summary>
    /// An activity: one window with its token, the view that has focus in it, and the lifecycle and
    /// touch entry points that MainActivity overrides.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        readonly WindowToken windowToken;
        View currentFocus;

        public Activity()
        {
            windowToken = new WindowToken(this);
        }

        /// <summary>The view in this window that has focus, or null (MainActivity.DispatchTouchEvent).</summary>
        public virtual View CurrentFocus
        {
            get { lock (windowToken) return currentFocus; }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            StandInLog.Add("activity", GetType().Name + " created");
        }

        protected virtual void OnPause()
        {
            StandInLog.Add("activity", GetType().Name + " paused");
        }

        /// <summary>
        /// Hands a touch to the window. The stand-in has no view tree to pass it down to, so no view
        /// consumes it and the result is false, as for a touch no view takes on Android.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev)
        {
            if (ev == null) throw new ArgumentNullException(nameof(ev));
            StandInLog.Add("touch", $"{GetType().Name}: {ev.Action} at ({ev.RawX}, {ev.RawY})");
            return false;
        }

        internal IBinder Token => windowToken;

        /// <summary>Moves focus to <paramref name="view"/> (null clears it); returns the view that had it.</summary>
        internal View SwapFocus(View view)
        {
            lock (windowToken)
            {
                var previous = currentFocus;
                currentFocus = view;
                return previous;
            }
        }

        internal bool ClearFocusIf(View view)
        {
            lock (windowToken)
            {
                if (currentFocus != view) return false;
                currentFocus = null;
                return true;
            }
        }

        sealed class WindowToken : Java.Lang.Object, IBinder
        {
            readonly Activity owner;

            public WindowToken(Activity owner)
            {
                this.owner = owner;
            }

            public override string ToString() => "window of " + owner.GetType().Name;
        }
    }

    public enum NotificationImportance
    {
        High = 4,
    }

    [Flags]
    public enum NotificationDefaults
    {
        All = -1,
        Sound = 1,
        Vibrate = 2,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x04000000,
        UpdateCurrent = 0x08000000,
        OneShot = 0x40000000,
    }

    /// <summary>A notification channel (AndroidNotificationManager creates one before posting).</summary>
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public Java.Lang.ICharSequence Name { get; internal set; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    /// <summary>
    /// An intent to be started later on the app's behalf. As on Android, two requests with the same
    /// request code, an intent that filter-equals and the same flags (apart from UpdateCurrent) get
    /// the same PendingIntent; UpdateCurrent puts the new extras into it.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        static readonly Dictionary<string, PendingIntent> existing = new Dictionary<string, PendingIntent>();

        readonly int requestCode;
        readonly Intent intent;

        PendingIntent(int requestCode, Intent intent)
        {
            this.requestCode = requestCode;
            this.intent = intent;
        }

        public static PendingIntent GetActivity(Android.Content.Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S && (flags & PendingIntentFlags.Immutable) == 0)
                throw new ArgumentException(
                    "Targeting S+ (version 31 and above) requires that one of FLAG_IMMUTABLE or FLAG_MUTABLE be specified when creating a PendingIntent.");

            var key = $"activity|{context.PackageName}|{requestCode}|{intent.FilterKey}|{(int)(flags & ~PendingIntentFlags.UpdateCurrent)}";
            lock (existing)
            {
                if (existing.TryGetValue(key, out var found))
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                        found.intent.ReplaceExtrasWith(intent);
                    return found;
                }
                var created = new PendingIntent(requestCode, intent.Copy());
                existing[key] = created;
                return created;
            }
        }

        public override string ToString()
        {
            lock (existing) return $"PendingIntent(activity, request {requestCode}, {intent})";
        }
    }

    /// <summary>
    /// A built notification. The stand-in's own read-back properties (Title, Text, BigText, Ticker,
    /// SmallIcon, Defaults, Ongoing, BadgeIconType, ContentIntent, Actions) say what the builder was
    /// given, for whoever shows the notification.
    /// </summary>
    public sealed class Notification : Java.Lang.Object
    {
        internal Notification(string channelId, string title, string text, string bigText, string ticker,
            int smallIcon, int defaults, bool ongoing, int badgeIconType, PendingIntent contentIntent,
            IReadOnlyList<string> actions)
        {
            ChannelId = channelId;
            Title = title;
            Text = text;
            BigText = bigText;
            Ticker = ticker;
            SmallIcon = smallIcon;
            Defaults = defaults;
            Ongoing = ongoing;
            BadgeIconType = badgeIconType;
            ContentIntent = contentIntent;
            Actions = actions;
        }

        public string ChannelId { get; }
        public string Title { get; }
        public string Text { get; }
        public string BigText { get; }
        public string Ticker { get; }
        public int SmallIcon { get; }
        public int Defaults { get; }
        public bool Ongoing { get; }
        public int BadgeIconType { get; }
        public PendingIntent ContentIntent { get; }
        public IReadOnlyList<string> Actions { get; }

        public override string ToString()
        {
            var text = (BigText ?? Text ?? "").Replace("\n", " / ");
            var s = $"\"{Title}\": {text} [channel {ChannelId}, icon {ResourceNames.Drawable(SmallIcon)}, defaults {(NotificationDefaults)Defaults}";
            if (Ticker != null) s += ", ticker \"" + Ticker + "\"";
            if (Ongoing) s += ", ongoing";
            if (Actions.Count > 0) s += ", actions: " + string.Join(", ", Actions);
            return s + "]";
        }
    }

    /// <summary>
    /// The notification service: keeps the channels and the notifications being shown, and writes
    /// each post and cancel to the console.
    /// </summary>
    public sealed class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly List<Android.Service.Notification.StatusBarNotification> active = new List<Android.Service.Notification.StatusBarNotification>();

        internal NotificationManager()
        {
        }

        /// <summary>Creating an existing channel again only updates its name and description, as on Android.</summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            if (channel == null) throw new ArgumentNullException(nameof(channel));
            bool created;
            lock (active)
            {
                if (channels.TryGetValue(channel.Id, out var known))
                {
                    known.Name = channel.Name;
                    known.Description = channel.Description;
                    created = false;
                }
                else
                {
                    channels[channel.Id] = channel;
                    created = true;
                }
            }
            if (created)
                StandInLog.Add("channel", $"'{channel.Id}' ({channel.Name}, {channel.Importance}): {channel.Description}");
        }

        /// <summary>
        /// Shows the notification under that id, replacing one shown under the same id. From
        /// Android 8 a notification whose channel was never created is not shown.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            lock (active)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O && (notification.ChannelId == null || !channels.ContainsKey(notification.ChannelId)))
                {
                    StandInLog.Add("notification", $"#{id} not posted: no channel '{notification.ChannelId}'");
                    return;
                }
                var posted = new Android.Service.Notification.StatusBarNotification(id, notification);
                var index = active.FindIndex(n => n.Id == id);
                if (index >= 0) active[index] = posted;
                else active.Add(posted);
            }
            StandInLog.Add("notification", $"#{id} {notification}");
        }

        public void Cancel(int id)
        {
            int removed;
            lock (active) removed = active.RemoveAll(n => n.Id == id);
            StandInLog.Add("notification", removed > 0 ? $"#{id} cancelled" : $"#{id} cancel: none shown");
        }

        /// <summary>The notifications being shown, oldest first.</summary>
        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (active) return active.ToArray();
        }
    }
}

namespace Android.Service.Notification
{
    /// <summary>A notification being shown (NotificationManager.GetActiveNotifications).</summary>
    public class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }
        public Android.App.Notification Notification { get; }
    }
}
