using AutoMapper;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using OperatorApp.Core.Services.Models;
using OperatorApp.UI.Common.Behaviors;
using OperatorApp.UI.Models;
using OperatorApp.UI.ViewModels.Base;
using OperatorApp.UI.Views.Popup;
using SkiaSharp.Views.Maui.Controls;

namespace OperatorApp.UI.Views
{
    public partial class TrackMeterPage : BaseContentPage
    {
        public TrackMeterPage() : base(null)
        {
            // InitializeComponent builds the XAML tree, so named elements such as GalleryFrame and
            // WarningSwitch stay null until it has run.
            InitializeComponent();
        }
    }
}
