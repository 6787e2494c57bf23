using CommunityToolkit.Maui.Views;
using OperatorApp.Core.Constants;
using OperatorApp.Core.DIConfig;
using OperatorApp.Core.DTOs.AndonSystem;
using OperatorApp.Core.Enums;
using OperatorApp.Core.EventBus;
using OperatorApp.Core.Exceptions;
using OperatorApp.Core.Helpers;
using OperatorApp.Core.UsingStatementClasses;
using OperatorApp.UI.AppNavigator;
using OperatorApp.UI.ViewModels;
using SkiaSharp;
using Icon = OperatorApp.Core.DTOs.AndonSystem.Icon;

namespace OperatorApp.UI.Views;

public partial class TrackMeterPage : BaseContentPage
{
    /// <summary>
    /// Null whenever the base view model is not a TrackMeterPageViewModel, because of the as cast.
    /// </summary>
    public TrackMeterPageViewModel? TrackMeterPageViewModel => _viewModel as TrackMeterPageViewModel;

    public TrackMeterPage(TrackMeterPageViewModel viewModel) : base(viewModel)
    {
        // Builds the thumbnail frame, whose taps reach ShowPhotoCommand and DeletePhotoCommand
        // through the ancestor view model binding.
        InitializeComponent();
    }
}
