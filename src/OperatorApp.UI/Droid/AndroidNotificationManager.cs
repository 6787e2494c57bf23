/*
 * Posts Android notifications through the system NotificationManager and relays taps on them back
 * as NotificationReceived events. Both posting methods create the notification channel on first
 * use, which also fetches the system manager they need, and then increment a shared counter that
 * becomes the notification id. ScheduleNotification stores the title and message in the intent
 * that reopens MainActivity. ScheduleCustomNotification shows up to four points as expanded text
 * and can add an action button whose intent carries the first point. ReceiveNotification cancels
 * the notification at the current counter value and raises the event with the action and point it
 * is given.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using CommunityToolkit.Maui.Core;
using OperatorApp.Core.Interfaces;
using OperatorApp.Infrastructure.Utils;

namespace OperatorApp.UI.Droid
{
    public class AndroidNotificationManager : INotificationManager
    {
        public event EventHandler NotificationReceived;

        const string channelId = "default";
        const string channelName = "Default";
        const string channelDescription = "CyriVel mobile controller notifications.";

        /// <summary>
        /// Starts at -1, so the first notification posted gets id 0. Each scheduling call
        /// increments it before use, so ids only grow and a new post never replaces an earlier one.
        /// </summary>
        int messageId = -1;

        /// <summary>
        /// Set only by CreateNotificationChannel. Until it is true, manager is still null, which is
        /// why each scheduling method checks this flag before calling Notify.
        /// </summary>
        bool channelInitialized = false;
        /// <summary>
        /// Fixed request code for the content intent of every custom notification, so they all
        /// share one pending intent to MainActivity that UpdateCurrent refreshes in place.
        /// </summary>
        const int pendingIntentId = 0;
        const int pendingEnterIntentId = 1;


        /// <summary>
        /// Extra keys under which ScheduleNotification stores the title and message in the launch
        /// intent.
        /// </summary>
        public const string TitleKey = "title";
        public const string MessageKey = "message";

        NotificationManager manager;
        /// <summary>
        /// Creates the channel eagerly. Calling this is optional, because both scheduling methods
        /// create the channel on demand.
        /// </summary>
        public void Initialize()
        {
            CreateNotificationChannel();
        }

        public int ScheduleNotification(string title, string message)
        {
            if (!channelInitialized)
            {
                CreateNotificationChannel();
            }

            messageId++;

            var intent = new Intent(Application.Context, typeof(MainActivity));
            intent.PutExtra(TitleKey, title);
            intent.PutExtra(MessageKey, message);
            // From Android 12 (API level S) a pending intent must declare its mutability, so
            // Immutable is added there, while older versions get UpdateCurrent alone.
            PendingIntentFlags flags = Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable : PendingIntentFlags.UpdateCurrent;
            // Each notification's id is its request code, so it keeps its own pending intent with
            // its own title and message; UpdateCurrent refreshes only one posted under the same id.
            PendingIntent pendingIntent = PendingIntent.GetActivity(Application.Context, messageId, intent, PendingIntentFlags.OneShot | flags);

            var notification = new NotificationCompat.Builder(Application.Context, channelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Resource.Drawable.small_icon)
                .SetDefaults((int)(NotificationDefaults.Vibrate | NotificationDefaults.Sound))                
                .Build();

            manager.Notify(messageId, notification);

            return messageId;

        }

        public int ScheduleCustomNotification(string title, string[] points, string actionType = "")
        {
            if (!channelInitialized)
            {
                CreateNotificationChannel();
            }

            // At most four points appear in the text. For example, six points give four lines and
            // then an ellipsis line.
            int endmessageCount = 4;
            messageId++;

            // Consecutive points are separated by a semicolon and a line break.
            var notifyText = string.Join(";\n", points.Take(endmessageCount));
            if (points is { Length: > 4 })
            {
                notifyText += "\n  .  .  .";
            }
            var intent = new Intent(Application.Context, typeof(MainActivity));            
            // This content intent carries no extras and uses the fixed request code, so every
            // custom notification opens MainActivity in the same way.
            PendingIntent pendingIntent = PendingIntent.GetActivity(Application.Context, pendingIntentId, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);


            // BigTextStyle lets the expanded notification show every joined line, while the
            // content text is what the collapsed view shows.
            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(Application.Context, channelId)
               .SetContentIntent(pendingIntent)
                .SetTicker(title)
               .SetContentTitle(title)
                                            .SetStyle(new NotificationCompat.BigTextStyle().BigText(notifyText))
               .SetContentText(notifyText)
               .SetSmallIcon(Resource.Drawable.logo_n)
               .SetOngoing(false)
               .SetBadgeIconType(NotificationCompat.BadgeIconNone)
               .SetDefaults((int)NotificationDefaults.All);

            // The action button is added only when an action type is passed. The default leaves a
            // notification with its content intent only.
            if (actionType != "")
            {
                var actionDetailIntent = new Intent(Application.Context, typeof(MainActivity));
                actionDetailIntent.SetAction("actionType");
                actionDetailIntent.PutExtra("Action", "actionType");
                // An empty points array gives an empty EntryName instead of indexing past the end.
                if (points.Length > 0)
                {
                    actionDetailIntent.PutExtra("EntryName", points[0]);
                }
                else
                {
                    actionDetailIntent.PutExtra("EntryName", "");
                }

                // The notification's id is the request code, so each notification's action keeps
                // its own EntryName; its action keeps it apart from the content intent.
                PendingIntent pendingActionIntent = PendingIntent.GetActivity(Application.Context, messageId, actionDetailIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                var action = new NotificationCompat.Action(Resource.Drawable.small_icon, "Ввести данные", pendingActionIntent);
                notificationBuilder = notificationBuilder.AddAction(action);
            }


            var notification = notificationBuilder.Build();

            manager.Notify(messageId, notification);

            return messageId;
        }
        /// <summary>
        /// Needs manager to exist, so a channel must have been created first. The id cancelled is
        /// the current counter value, i.e. the most recently posted notification. The event is
        /// raised with a null sender.
        /// </summary>
        public void ReceiveNotification(string action, string point)
        {
            var args = new NotificationEventArgs()
            {
                Action = action,
                Point = point
            };

            manager.Cancel(messageId);

            NotificationReceived?.Invoke(null, args);


        }

        /// <summary>
        /// Fetches the system manager on every call. Before Android 8 (O) channels do not exist, so
        /// only the flag is set. From Android 8 onward, registering the same channel id again keeps
        /// the user's settings for that channel.
        /// </summary>
        void CreateNotificationChannel()
        {
            manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var channelNameJava = new Java.Lang.String(channelName);
                var channel = new NotificationChannel(channelId, channelNameJava, NotificationImportance.High)
                {
                    Description = channelDescription
                };
                manager.CreateNotificationChannel(channel);
            }

            channelInitialized = true;
        }
    }
}
