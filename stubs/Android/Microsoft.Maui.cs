// Stand-in for the android-only part of MAUI (MauiApplication, MauiAppCompatActivity), not the real
// one: written from the app's callers in src/OperatorApp.UI/Droid, with only what they use and
// what Android itself calls on them.
using System;
using Android.Runtime;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    /// <summary>
    /// The Android application that hosts a MAUI app (MainApplication). Android calls OnCreate once
    /// the application exists; it builds the MAUI app through CreateMauiApp and keeps its services.
    /// </summary>
    public abstract class MauiApplication : Android.App.Application
    {
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership)
            : base(handle, ownership)
        {
        }

        protected abstract MauiApp CreateMauiApp();

        /// <summary>The services of the app built in OnCreate; null before it.</summary>
        public IServiceProvider Services { get; protected set; }

        public override void OnCreate()
        {
            var app = CreateMauiApp() ?? throw new InvalidOperationException("CreateMauiApp returned null");
            Services = app.Services;
            base.OnCreate();
        }
    }

    /// <summary>The activity that shows a MAUI app's window (MainActivity).</summary>
    public class MauiAppCompatActivity : Android.App.Activity
    {
    }
}
