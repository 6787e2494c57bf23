/*
 * Application object that fixes the culture and night mode, adjusts the native look of the app's
 * picker, entry, search bar and date picker controls, and registers the Android implementations of
 * core services. The constructor runs once per process before MAUI builds the app, so its mapper
 * additions apply to every such control created afterward. CreateMauiApp hands RegisterServices to
 * the shared MauiProgram setup as the callback that adds these services to the builder.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Handlers;
using OperatorApp.Core.Interfaces;
using OperatorApp.Infrastructure;
using OperatorApp.UI.Controls;
using OperatorApp.UI.Droid.Services;
using System.Globalization;

namespace OperatorApp.UI.Droid
{
    [Application(UsesCleartextTraffic = true)]
    public class MainApplication : MauiApplication
    {
        /// <summary>
        /// Culture and night mode are fixed before any MAUI handler or page is created, so number
        /// and date parsing use en-GB on every thread and the UI never switches to dark mode.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            // The default thread cultures give threads started later the same en-GB setting;
            // otherwise those threads would start with the system culture.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;

            // An appended mapping runs for every control of the handler's type when its handler
            // connects, whatever the key name. Each block below therefore checks the view type
            // itself. This block adds nothing.
            PickerHandler.Mapper.AppendToMapping(nameof(BorderlessPicker), (handler, view) =>
            {
            });

            // Bordered
            PickerHandler.Mapper.AppendToMapping(nameof(BorderedPicker), (handler, view) =>
            {
                // The type check leaves plain Pickers untouched, because the mapping runs for all
                // of them.
                if (view is BorderedPicker)
                {
                    handler.PlatformView.SetBackgroundResource(Resource.Drawable.picker_border);
                    // Copying the current layout params into MarginLayoutParams keeps the width
                    // and height while the margins are set to zero.
                    var marginLayoutParams = new global::Android.Views.ViewGroup.MarginLayoutParams(handler.PlatformView.LayoutParameters);
                    marginLayoutParams.SetMargins(0, 0, 0, 0);
                    handler.PlatformView.LayoutParameters = marginLayoutParams;
                    handler.PlatformView.LayoutParameters = marginLayoutParams;
                    handler.PlatformView.SetPadding(0, 0, 0, 0);
                }
            });


            EntryHandler.Mapper.AppendToMapping(nameof(BorderedEntry), (handler, view) =>
            {
                // A transparent background hides the native EditText underline, so only the
                // surrounding custom border shows.
                if (view is BorderedEntry)
                {
                    handler.PlatformView.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                    handler.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.White);
                    handler.PlatformView.SetPadding(0, 0, 0, 0);
                }
            });


            SearchBarHandler.Mapper.AppendToMapping(nameof(BorderedSearch), (handler, view) =>
            {
              
                    // Bordered decides whether a 2 px gray stroke surrounds the white background
                    // with 10 px rounded corners.
                    if (view is BorderedSearch borderedSearch)
                    {
                        var gradientDrawable = new GradientDrawable();
                        gradientDrawable.SetColor(global::Android.Graphics.Color.White);
                        gradientDrawable.SetCornerRadius(10);
                        if (borderedSearch.Bordered)
                            gradientDrawable.SetStroke(2, global::Android.Graphics.Color.Gray);
                        handler.PlatformView.SetBackgroundDrawable(gradientDrawable);
                        handler.PlatformView.SetBackgroundResource(Resource.Drawable.picker_border);

                        handler.PlatformView.SetPadding(14, 14, 14, 14);
                    }
            });
            DatePickerHandler.Mapper.AppendToMapping(nameof(BorderlessDatePicker), (handler, view) =>
            {
                if (view is BorderlessDatePicker)
                {
                    // A null background removes the native underline, so the date picker shows
                    // only its text.
                    handler.PlatformView.Background = null;
                    var marginLayoutParams = new global::Android.Views.ViewGroup.MarginLayoutParams(handler.PlatformView.LayoutParameters);
                    marginLayoutParams.SetMargins(0, 0, 0, 0);
                    handler.PlatformView.LayoutParameters = marginLayoutParams;
                    handler.PlatformView.LayoutParameters = marginLayoutParams;
                    handler.PlatformView.SetPadding(0, 0, 0, 0);

                    handler.PlatformView.SetPadding(0, 0, 0, 0);
                }

            });
        }
        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp(RegisterServices);
        /// <summary>
        /// Every registration is a singleton, so one instance of each is shared across the process.
        /// The logger is built right here during registration, which also sets the global Serilog
        /// logger.
        /// </summary>
        static void RegisterServices(MauiAppBuilder builder)
        {
            builder.Services.AddSingleton<IEnvironmentService, AndroidEnvironmentService>();
            builder.Services.AddSingleton<ILogger>(LogManager.CreateLogger());
            builder.Services.AddSingleton<IFileService, FileService>();
            builder.Services.AddSingleton<INotificationManager, AndroidNotificationManager>();
            builder.Services.AddSingleton<IHttpHelper, HttpHelper>();
            builder.Services.AddSingleton<IMediaService, MediaServiceImplementation>();
            builder.Services.AddSingleton<IPlatformFunc, PlatformFunc>();
        }

    }
}
