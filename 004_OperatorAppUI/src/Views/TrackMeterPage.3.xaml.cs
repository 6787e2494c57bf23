using CommunityToolkit.Maui.Converters;
using OperatorApp.UI.Controls;
using OperatorApp.UI.Converters;
using OperatorApp.UI.Drawables;
using OperatorApp.UI.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Maui.Controls;
using System.Net.Mail;

namespace OperatorApp.UI.Views;


public partial class TrackMeterPage : BaseContentPage
{
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so the page stays open.
        return true;
    }
}
