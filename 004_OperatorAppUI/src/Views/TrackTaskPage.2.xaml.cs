using OperatorApp.UI.ViewModels;
using OperatorApp.UI.Extensions;
using AndroidX.AppCompat.App;
using OperatorApp.UI.Resources.Styles;
#if ANDROID
using Android.App;
using Android.Views;
using Android.Text;
using Android.Graphics;
using AndroidX.Core.Content;
using Android.Content.Res;
#endif
using OperatorApp.Core;

namespace OperatorApp.UI.Views;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Maintainability", "CA1506:Разделите классы, которые обладают слишком сильной связью между классами", Justification = "<Ожидание>")]
public partial class TrackTaskPage : BaseContentPage
{

    protected override bool OnBackButtonPressed()
    {
        return true;
    }
}
