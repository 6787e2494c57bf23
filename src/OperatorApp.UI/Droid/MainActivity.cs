/*
 * Hosts the MAUI app as the launcher activity and hides the soft keyboard when the user touches
 * outside the focused text field. The configuration changes listed in the attribute are handled
 * without recreating the activity, so rotation or a theme change keeps the page state. The focus
 * check runs before normal dispatch, so the touch still reaches the view underneath.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Microsoft.Maui.Graphics;
using Android.Widget;
using Android.OS;

namespace OperatorApp.UI.Droid
{
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        OperatorApp.Core.Interfaces.ISyncService _syncService;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        protected override void OnPause()
        {
            base.OnPause();
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Only the initial touch-down is checked, so moves and releases within a gesture do
            // not clear focus.
            if (e.Action == MotionEventActions.Down)
                {
                var v = CurrentFocus as EditText;
                if (v is not null)
                {
                    int[] location = new int[2];
                    v.GetLocationOnScreen(location);
                    int extraMargin = 100;

                    // MAUI Rect takes x, y, width and height, and the width is extended by 100 px.
                    // A field at (20, 300) sized 400x60 keeps focus for touches with x from 20 to
                    // 520 and y from 300 to 360.
                    var r = new Rect(location[0], location[1], v.Width + extraMargin, v.Height);
                    if (!r.Contains(e.RawX, e.RawY))
                    {
                        // Focus is cleared first so editing ends. The window token then ties the
                        // hide request to this field's window.
                        v.ClearFocus();
                        var imm = GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                        imm?.HideSoftInputFromWindow(v.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                    }
                }
            }
            return base.DispatchTouchEvent(e);
        }
    }

}
