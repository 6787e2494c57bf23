// Stand-in for the Android API surface (the android.view.View members that MainApplication's handler
// mappers call on handler.PlatformView), not the real one: written from the app's callers in
// src/OperatorApp.UI/Droid. On net10.0 a handler's PlatformView is typed object, so these are C# 14
// extension members on object, in the Droid code's namespace: each records the call, and the
// properties keep what was set on that platform view.
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidStandIn;

namespace OperatorApp.UI.Droid
{
    public static class PlatformViewExtensions
    {
        /// <summary>What has been set on one platform view.</summary>
        sealed class Look
        {
            public int Number;
            public Drawable Background;
            public ColorStateList BackgroundTint;
            public ViewGroup.LayoutParams LayoutParameters;
        }

        static readonly ConditionalWeakTable<object, Look> looks = new ConditionalWeakTable<object, Look>();
        static int numbered;

        static Look LookOf(object view) =>
            looks.GetValue(view, _ => new Look { Number = Interlocked.Increment(ref numbered) });

        static void Record(object view, string what) =>
            StandInLog.Add("view", $"{view.GetType().Name}#{LookOf(view).Number}: {what}");

        extension(object view)
        {
            /// <summary>Background becomes the app's drawable resource (BorderedPicker, BorderedSearch).</summary>
            public void SetBackgroundResource(int resid)
            {
                LookOf(view).Background = new ResourceDrawable(resid);
                Record(view, "background @drawable/" + ResourceNames.Drawable(resid));
            }

            /// <summary>Background becomes a plain colour (BorderedEntry).</summary>
            public void SetBackgroundColor(Color color)
            {
                LookOf(view).Background = new ColorDrawable(color);
                Record(view, "background colour " + color);
            }

            /// <summary>Background becomes the drawable (BorderedSearch).</summary>
            public void SetBackgroundDrawable(Drawable d)
            {
                LookOf(view).Background = d;
                Record(view, "background " + (d?.ToString() ?? "none"));
            }

            /// <summary>The background drawable; null for none (BorderlessDatePicker clears it).</summary>
            public Drawable Background
            {
                get => LookOf(view).Background;
                set
                {
                    LookOf(view).Background = value;
                    Record(view, "background " + (value?.ToString() ?? "none"));
                }
            }

            /// <summary>The tint over the background (BorderedEntry).</summary>
            public ColorStateList BackgroundTintList
            {
                get => LookOf(view).BackgroundTint;
                set
                {
                    LookOf(view).BackgroundTint = value;
                    Record(view, "background tint " + (value?.ToString() ?? "none"));
                }
            }

            /// <summary>
            /// The view's layout params (BorderedPicker, BorderlessDatePicker). A view in a MAUI
            /// layout has the params its ViewGroup generates by default, wrap_content both ways,
            /// until something sets others.
            /// </summary>
            public ViewGroup.LayoutParams LayoutParameters
            {
                get
                {
                    var look = LookOf(view);
                    return look.LayoutParameters ??= new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                }
                set
                {
                    LookOf(view).LayoutParameters = value;
                    Record(view, "layout " + (value?.ToString() ?? "none"));
                }
            }

            public void SetPadding(int left, int top, int right, int bottom)
            {
                Record(view, $"padding {left},{top},{right},{bottom}");
            }
        }
    }
}
