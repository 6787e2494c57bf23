// Stand-in for the Android API surface (Android.Views, Android.Views.InputMethods, Android.Widget),
// not the real one: written from the app's callers in src/OperatorApp.UI/Droid, with only the
// members they call.
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidStandIn;

namespace Android.Views
{
    /// <summary>
    /// A view: its frame on screen (set by Layout) and focus within its activity's window. A view
    /// made with an activity as context lives in that activity's window.
    /// </summary>
    public class View : Java.Lang.Object
    {
        static int created;
        readonly int number;
        int left, top, right, bottom;

        public View(Context context)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
            number = Interlocked.Increment(ref created);
        }

        public Context Context { get; }

        public int Width => right - left;

        public int Height => bottom - top;

        /// <summary>Places the view; with no parent, its position is its place on screen.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            left = l;
            top = t;
            right = r;
            bottom = b;
        }

        /// <summary>Writes the view's x and y on screen into the first two slots (MainActivity.DispatchTouchEvent).</summary>
        public void GetLocationOnScreen(int[] outLocation)
        {
            if (outLocation == null || outLocation.Length < 2)
                throw new ArgumentException("outLocation must be an array of two integers", nameof(outLocation));
            outLocation[0] = left;
            outLocation[1] = top;
        }

        /// <summary>The token of the window the view is in, or null when it is in none (MainActivity).</summary>
        public IBinder WindowToken => (Context as Activity)?.Token;

        public bool IsFocused => Context is Activity a && a.CurrentFocus == this;

        /// <summary>
        /// Gives the view focus in its window, if it can take focus (a text field can, a plain view
        /// cannot). A text field that gets focus brings up the soft keyboard, as a tap on it does.
        /// </summary>
        public bool RequestFocus()
        {
            if (!(Context is Activity activity) || !IsTextField)
                return false;
            var previous = activity.SwapFocus(this);
            if (previous == this)
                return true;
            StandInLog.Add("focus", $"{activity.GetType().Name}: {this} has focus" + (previous != null ? $" (was {previous})" : ""));
            Android.Views.InputMethods.InputMethodManager.Shown(activity.Token, this);
            return true;
        }

        /// <summary>Takes focus away from the view, if it has it (MainActivity). The soft keyboard stays up.</summary>
        public void ClearFocus()
        {
            if (Context is Activity activity && activity.ClearFocusIf(this))
                StandInLog.Add("focus", $"{activity.GetType().Name}: {this} lost focus");
        }

        internal virtual bool IsTextField => false;

        public override string ToString() => GetType().Name + "#" + number;
    }

    public abstract class ViewGroup : View
    {
        protected ViewGroup(Context context) : base(context)
        {
        }

        /// <summary>How big a view wants to be in its parent (MainApplication's mappers).</summary>
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }

            internal static string Size(int size) =>
                size == MatchParent ? "match_parent" : size == WrapContent ? "wrap_content" : size.ToString();

            public override string ToString() => $"LayoutParams({Size(Width)} x {Size(Height)})";
        }

        /// <summary>Layout params with margins (MainApplication's picker and date-picker mappers).</summary>
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(LayoutParams source)
                : base((source ?? throw new ArgumentNullException(nameof(source))).Width, source.Height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }

            public override string ToString() =>
                $"MarginLayoutParams({Size(Width)} x {Size(Height)}, margins {LeftMargin},{TopMargin},{RightMargin},{BottomMargin})";
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
    }

    public enum MetaKeyStates
    {
        None = 0,
    }

    /// <summary>A touch event; x and y are screen coordinates (RawX, RawY) for an event made with Obtain.</summary>
    public sealed class MotionEvent : Java.Lang.Object
    {
        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            RawX = x;
            RawY = y;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent(action, x, y);

        public MotionEventActions Action { get; }
        public float RawX { get; }
        public float RawY { get; }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
    }

    /// <summary>
    /// The input method service. One soft keyboard per device: it is up for the window whose text
    /// field got focus, until that window asks to hide it.
    /// </summary>
    public sealed class InputMethodManager : Java.Lang.Object
    {
        static readonly object keyboardLock = new object();
        static IBinder shownFor;

        internal InputMethodManager()
        {
        }

        internal static void Shown(IBinder window, View field)
        {
            lock (keyboardLock) shownFor = window;
            StandInLog.Add("keyboard", $"shown for {field} ({window})");
        }

        /// <summary>Hides the keyboard if it is up for that window; true when it was (MainActivity).</summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            bool hidden;
            lock (keyboardLock)
            {
                hidden = windowToken != null && ReferenceEquals(shownFor, windowToken);
                if (hidden) shownFor = null;
            }
            StandInLog.Add("keyboard", hidden
                ? $"hidden ({windowToken})"
                : $"hide asked for {windowToken?.ToString() ?? "no window"}: not shown there");
            return hidden;
        }
    }
}

namespace Android.Widget
{
    /// <summary>A text field (MainActivity looks for one in CurrentFocus). It can take focus.</summary>
    public class EditText : Android.Views.View
    {
        public EditText(Context context) : base(context)
        {
        }

        internal override bool IsTextField => true;
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>A toast (FileService's errors): Show writes it to the console and the stand-in's record.</summary>
    public class Toast : Java.Lang.Object
    {
        readonly string text;
        readonly ToastLength duration;

        Toast(string text, ToastLength duration)
        {
            this.text = text;
            this.duration = duration;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            return new Toast(text, duration);
        }

        public void Show()
        {
            StandInLog.Add("toast", $"({duration}) {text}");
        }
    }
}
