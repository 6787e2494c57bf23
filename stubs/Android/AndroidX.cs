// Stand-in for the Android API surface (AndroidX.AppCompat.App, AndroidX.Core.App,
// AndroidX.Core.Content), not the real one: written from the app's callers in
// src/OperatorApp.UI/Droid, with only the members they call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidStandIn;

namespace AndroidX.AppCompat.App
{
    public abstract class AppCompatDelegate : Java.Lang.Object
    {
        public const int ModeNightNo = 1;
        const int ModeNightUnspecified = -100;

        static int defaultNightMode = ModeNightUnspecified;

        /// <summary>The app-wide night mode (MainApplication forces it off). The setting is kept and recorded.</summary>
        public static int DefaultNightMode
        {
            get => defaultNightMode;
            set
            {
                defaultNightMode = value;
                StandInLog.Add("night-mode", value == ModeNightNo ? "night mode off" : "night mode " + value);
            }
        }
    }
}

namespace AndroidX.Core.App
{
    /// <summary>Builds notifications (AndroidNotificationManager).</summary>
    public class NotificationCompat
    {
        public const int BadgeIconNone = 0;

        public class Builder : Java.Lang.Object
        {
            readonly string channelId;
            PendingIntent contentIntent;
            string title, text, ticker;
            int smallIcon, defaults, badgeIconType;
            bool ongoing;
            Style style;
            readonly List<Action> actions = new List<Action>();

            public Builder(Context context, string channelId)
            {
                if (context == null) throw new ArgumentNullException(nameof(context));
                this.channelId = channelId;
            }

            public Builder SetContentIntent(PendingIntent intent) { contentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { this.title = title; return this; }
            public Builder SetContentText(string text) { this.text = text; return this; }
            public Builder SetTicker(string tickerText) { ticker = tickerText; return this; }
            public Builder SetSmallIcon(int icon) { smallIcon = icon; return this; }
            public Builder SetDefaults(int defaults) { this.defaults = defaults; return this; }
            public Builder SetOngoing(bool ongoing) { this.ongoing = ongoing; return this; }
            public Builder SetBadgeIconType(int icon) { badgeIconType = icon; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }
            public Builder AddAction(Action action) { actions.Add(action ?? throw new ArgumentNullException(nameof(action))); return this; }

            public Notification Build() =>
                new Notification(channelId, title, text, (style as BigTextStyle)?.Text, ticker, smallIcon, defaults,
                    ongoing, badgeIconType, contentIntent, actions.Select(a => a.ToString()).ToArray());
        }

        public abstract class Style : Java.Lang.Object
        {
        }

        /// <summary>Shows the long text when the notification is expanded.</summary>
        public class BigTextStyle : Style
        {
            public BigTextStyle()
            {
            }

            internal string Text { get; private set; }

            public BigTextStyle BigText(string cs)
            {
                Text = cs;
                return this;
            }
        }

        /// <summary>A button on a notification.</summary>
        public class Action : Java.Lang.Object
        {
            readonly int icon;
            readonly string title;
            readonly PendingIntent intent;

            public Action(int icon, string title, PendingIntent intent)
            {
                this.icon = icon;
                this.title = title;
                this.intent = intent;
            }

            public override string ToString() => $"\"{title}\" ({ResourceNames.Drawable(icon)}) -> {intent}";
        }
    }
}

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// A content URI for the file under the given authority, in the form a FileProvider with a
        /// root-path entry named "root" gives: content://AUTHORITY/root/ABSOLUTE/PATH, each segment
        /// escaped (FileService.ViewFile). There is no manifest here to check the authority against.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (string.IsNullOrEmpty(authority)) throw new ArgumentException("authority is empty", nameof(authority));
            if (file == null) throw new ArgumentNullException(nameof(file));
            var full = Path.GetFullPath(file.Path);
            var segments = full.Split(Path.DirectorySeparatorChar, StringSplitOptions.RemoveEmptyEntries)
                .Select(System.Uri.EscapeDataString);
            return new Android.Net.Uri($"content://{authority}/root/{string.Join("/", segments)}", full);
        }
    }
}
