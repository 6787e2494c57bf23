/*
 * Broadcast receiver that runs a synchronisation when its broadcast arrives and reports the
 * outcome as a notification. The constructor resolves the sync service and notification manager
 * from the running Shell's services, so both are the app's singletons. When no MAUI application
 * exists, it instead creates its own notification manager, posts a notification and leaves the
 * sync service unset. OnReceive holds a partial wake lock around the synchronous sync call.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Microsoft.Extensions.DependencyInjection;
using OperatorApp.Core.Interfaces;

namespace OperatorApp.UI.Droid.Services
{
    [BroadcastReceiver]
    public class BackgroundReceiver : BroadcastReceiver
    {
        private readonly Core.Interfaces.INotificationManager? _notificationManager;
        private readonly ISyncService _syncService;
        public BackgroundReceiver()
        {
            // Android can create a receiver in a process where no MAUI app is running, and then
            // the Shell used below cannot be reached.
            if (Microsoft.Maui.Controls.Application.Current == null)
            {
                _notificationManager = new AndroidNotificationManager();
                _notificationManager.ScheduleNotification("Энергосфера", "BackgroundReceiver create App==null");
                return;
            }
            // Resolving through the Shell handler's MauiContext requires a current Shell with a
            // connected handler.
            _syncService = Microsoft.Maui.Controls.Shell.Current.Handler.MauiContext.Services.GetService<ISyncService>();
            _notificationManager = Microsoft.Maui.Controls.Shell.Current.Handler.MauiContext.Services.GetService<INotificationManager>();

        }

        private void OnHandlerChanged(object sender, EventArgs e)
        {
        }
        public override void OnReceive(Context context, Intent intent)
        {
            PowerManager pm = (PowerManager)context.GetSystemService(Context.PowerService);
            PowerManager.WakeLock wl = pm.NewWakeLock(WakeLockFlags.Partial, nameof(BackgroundReceiver));
            // Wake lock is used to keep device CPU awake to finish all tasks.
            wl.Acquire();

            // Sync errors are caught and posted as a notification with the exception message
            // instead of propagating out of OnReceive.
            try
            {
                _syncService.Syncronize();
                // The time is formatted as 24-hour hours and minutes, for example 14:05.
                _notificationManager.ScheduleNotification("Энергосфера", "Синхронизация выполнена в " + DateTime.Now.ToString("HH:mm"));
            }
            catch (Exception ex)
            {
                _notificationManager.ScheduleNotification("Энергосфера", "Синхронизация ошибка " + ex.Message);
            }
            wl.Release();
        }
    }
}
