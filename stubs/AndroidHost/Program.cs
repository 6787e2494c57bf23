// Stand-in for Android itself, not the real one: the short program that does what Android does for
// the app and no more. It creates MainApplication and runs its OnCreate (which builds the MAUI app
// through CreateMauiApp), creates MainActivity and the app's window, runs the window's lifecycle,
// and then is the phone's screen: it prints the page on top as text and takes taps and typing from
// standard input (see Help). Everything runs on one "UI thread" (UiLoop).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using AndroidStandIn;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using OperatorApp.UI.Droid;
using OperatorApp.UI.Droid.Services;

namespace AndroidHost
{
    /// <summary>
    /// Drives the app as Android would for one launch, then acts as the phone. The app and its
    /// first window are built on the host's UI loop. A background thread feeds standard input to
    /// that loop one line at a time, waiting until the loop is idle after each line. Each idle pass
    /// reprints the top page when its text has changed.
    /// </summary>
    static class Program
    {
        const string Help = @"commands:
  tap N            tap row N (button, check box, switch, list item, tap area, toolbar item, field)
  type N TEXT      type TEXT into field N and press Done (date or time picker N: set it to TEXT)
  check N          toggle check box / switch N (also: toggle N)
  pick N INDEX     choose item INDEX of picker N
  snap N FILE      write what drawing N (an SKCanvasView) painted last to the PNG file FILE
  back             the Android back button
  show             print the page again (also: screen)
  broadcast        deliver a broadcast to BackgroundReceiver
  wait [SECONDS|TEXT]  let the app run 1 or SECONDS seconds, or until the page shows TEXT (30 s at most)
  quit             leave the app
N may be ""text"" instead: the first row from the one showing that text on that fits (a label names the field after it)
an alert, action sheet, prompt or a picker's list takes the next line as its answer";

        internal static Android.App.Activity Activity { get; private set; }

        static readonly UiLoop loop = new UiLoop();
        static readonly Dialogs dialogs = new Dialogs();
        static Screen screen;
        static Window window;
        static volatile string shown;
        static volatile bool quitting;

        static int Main()
        {
            if (string.IsNullOrWhiteSpace(System.Environment.GetEnvironmentVariable(AppData.SettingName)))
                System.Environment.SetEnvironmentVariable(AppData.SettingName, AppData.Root);
            Console.WriteLine("[host] app data in " + AppData.Root + "; 'help' lists the commands");
            Essentials.Install(loop, dialogs);
            HostPermissions.Install(dialogs);
            DispatcherProvider.SetCurrent(new LoopDispatcher(loop));
            try
            {
                loop.Run(Start, Idle);
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("[host] the app crashed: " + e);
                return 1;
            }
        }

        static void Start()
        {
            var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            var services = application.Services;
            var appContext = new MauiContext(services);
            var app = services.GetRequiredService<IApplication>();
            var appHandler = new HostApplicationHandler();
            appHandler.SetMauiContext(appContext);
            app.Handler = appHandler;

            Activity = new MainActivity();
            // Only OnCreate runs on the activity. Android would follow it with OnStart and
            // OnResume; here the window's Created, Activated and Resumed are raised directly below
            // instead.
            Call(Activity, "OnCreate", (Android.OS.Bundle)null);
            var alerts = new Dictionary<string, object>
            {
                ["Microsoft.Maui.Controls.DisplayAlert"] = (Func<Page, AlertArguments, Task<bool>>)dialogs.Alert,
                ["Microsoft.Maui.Controls.DisplayActionSheet"] = (Func<Page, ActionSheetArguments, Task<string>>)dialogs.ActionSheet,
                ["Microsoft.Maui.Controls.DisplayPrompt"] = (Func<Page, PromptArguments, Task<string>>)dialogs.Prompt,
            };
            var windowContext = new MauiContext(new WindowServices(services.CreateScope().ServiceProvider, alerts));
            var platformWindow = app.CreateWindow(new ActivationState(appContext));
            window = (Window)platformWindow;
            var windowHandler = new HostWindowHandler();
            windowHandler.SetMauiContext(windowContext);
            window.Handler = windowHandler;
            screen = new Screen(windowContext, Activity, dialogs);
            screen.Follow(window);
            platformWindow.Created();
            platformWindow.Activated();
            platformWindow.Resumed();
            new Thread(ReadInput) { IsBackground = true }.Start();
        }

        static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        /// <summary>Whenever the app has nothing left to do, the screen shows what changed.</summary>
        static void Idle()
        {
            if (window == null || dialogs.Waiting || quitting) return;
            var page = screen.Render(Screen.Current(window));
            if (page != shown) Console.Write(page);
            shown = page;
        }

        /// <summary>One line at a time: the next is read when the app has gone idle after the last.</summary>
        static void ReadInput()
        {
            // The user sees the first page only once the start has run.
            using (var started = new ManualResetEventSlim())
            {
                loop.WhenIdle(started.Set);
                started.Wait();
            }
            string line;
            while (!quitting && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                // wait runs on the input thread, not on the loop, so the app keeps running while
                // it sleeps or polls the last printed page.
                if (line == "wait" || line.StartsWith("wait ")) Wait(line.Substring(4).Trim());
                else
                {
                    using var done = new ManualResetEventSlim();
                    loop.Post(() => Handle(line));
                    loop.WhenIdle(done.Set);
                    done.Wait();
                }
            }
            if (!quitting) loop.Post(Quit);
        }

        static void Wait(string what)
        {
            var seconds = 1.0;
            if (what.Length == 0 || double.TryParse(what, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                return;
            }
            var until = DateTime.UtcNow.AddSeconds(30);
            while (shown?.Contains(what) != true && DateTime.UtcNow < until) Thread.Sleep(100);
            if (shown?.Contains(what) != true) Console.WriteLine($"[host] no \"{what}\" after 30 s");
        }

        static void Handle(string line)
        {
            if (dialogs.Waiting)
            {
                dialogs.Answer(line);
                return;
            }
            // A row is named by its number or by "text it shows" (quoted): the field after a label.
            var quoted = line.Split('"', 3);
            var words = quoted.Length == 3
                ? new[] { quoted[0].Trim(), quoted[1] }.Concat(quoted[2].Trim().Length > 0 ? new[] { quoted[2].Trim() } : Array.Empty<string>()).ToArray()
                : line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            Element target = null;
            if (words[0] is "tap" or "type" or "check" or "toggle" or "pick" or "snap")
            {
                Func<Element, bool> wanted = words[0] switch
                {
                    "type" => e => e is InputView or DatePicker or TimePicker,
                    "check" or "toggle" => e => e is CheckBox or Switch or RadioButton,
                    "pick" => e => e is Picker,
                    "snap" => e => e is SkiaSharp.Views.Maui.Controls.SKCanvasView,
                    _ => _ => true,
                };
                target = words.Length < 2 ? null : int.TryParse(words[1], out var n) ? screen.Row(n) : screen.Find(words[1], wanted);
                if (target == null)
                {
                    Console.WriteLine("[host] no row " + (words.Length > 1 ? words[1] : "given"));
                    return;
                }
            }
            switch (words[0])
            {
                case "tap":
                    screen.Tap(target);
                    break;
                case "type":
                    screen.Type(target, words.Length > 2 ? words[2] : "");
                    break;
                case "check":
                case "toggle":
                    if (target is CheckBox or Switch or RadioButton) screen.Tap(target);
                    else Console.WriteLine("[host] that is not a check box or switch");
                    break;
                case "pick":
                    if (words.Length > 2 && int.TryParse(words[2], out var index)) screen.Pick(target, index);
                    else Console.WriteLine("[host] pick N INDEX");
                    break;
                case "snap":
                    if (target is not SkiaSharp.Views.Maui.Controls.SKCanvasView { Snapshot: { } image } || words.Length < 3)
                        Console.WriteLine("[host] snap N FILE: N is a drawing that has painted");
                    else
                    {
                        using (var png = image.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
                        using (var file = System.IO.File.Create(words[2]))
                            png.SaveTo(file);
                        Console.WriteLine($"[host] {image.Width}x{image.Height} written to {words[2]}");
                    }
                    break;
                case "back":
                    if (!((IWindow)window).BackButtonClicked())
                        Console.WriteLine("[host] nothing took the back button: Android would close the activity");
                    break;
                case "show":
                case "screen":
                    shown = null;
                    break;
                case "broadcast":
                    // Delivered straight to a new BackgroundReceiver on the UI loop, without
                    // Android's registration and intent matching.
                    new BackgroundReceiver().OnReceive(Android.App.Application.Context, new Intent(Android.App.Application.Context, typeof(BackgroundReceiver)));
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }

        static void Quit()
        {
            quitting = true;
            // Unlike Android finishing an activity, neither OnStop nor OnDestroy runs and the
            // window is never destroyed; the loop just stops.
            Call(Activity, "OnPause");
            ((IWindow)window).Deactivated();
            ((IWindow)window).Stopped();
            loop.Stop();
        }
    }
}
