using System;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using OperatorApp.Core.Models;
using OperatorApp.UI.Controls;
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

public partial class MeterRemovalPage : BaseContentPage
{

    OperatorApp.UI.ViewModels.MeterRemovalPageViewModel Model => (MeterRemovalPageViewModel)BindingContext;


    public MeterRemovalPage(OperatorApp.UI.ViewModels.MeterRemovalPageViewModel viewModel)
    {
        BindingContext = viewModel;
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ToolTipFrame.TranslationX = 0;
        ToolTipFrame.TranslationY = StatusImageButton.Y + 18;
        ToolTipFrame.WidthRequest = HeaderFrame.Width;

        GrayFrame.Opacity = 0;
        MeterPageContent.IsEnabled = true;
    }

    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        var height = mainAbsLayout2.Height;
        // A zero-length translate parks the gallery panel just below the bottom edge of the layout
        // before it is ever shown, so it can slide up later.
        await GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 0);
    }

    private async void SelectImagesApply_Clicked(object sender, EventArgs e)
    {
        var height = mainAbsLayout2.Height;
        // The slide-down and fade-out run together; the content is re-enabled and the selection
        // passed on only once both finish.
        await Task.WhenAll(GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 300), GrayFrame.FadeTo(0, 300));

        GrayFrame.IsVisible = false;
        MeterPageContent.IsEnabled = true;
        Model.OnAddSelecetdImages();
        Model.ClearMediAssets();
    }

    private async void AddPhotoButton_Clicked(object sender, EventArgs e)
    {
        var permissionResult = await Model.CheckAndRequestFilesPermission();
        if (permissionResult == Microsoft.Maui.ApplicationModel.PermissionStatus.Granted)
        {
            var height = mainAbsLayout2.Height;
            MeterPageContent.IsEnabled = false;
            GrayFrame.IsVisible = true;
            // The panel slides up to 40% of the layout height, e.g. on a 1000-unit layout its top
            // lands at 400; the dimming fade starts only after the slide ends.
            await GalleryFrame.TranslateTo(0, height * 0.4 - GalleryFrame.Y, 300);
            await GrayFrame.FadeTo(0.5, 300);

            // Media assets load only after the panel is open and only when file access is granted;
            // on any other status nothing is shown.
            await Model.LoadMediaAssets();
        }
    }

    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        MeterPhotoSource source = (MeterPhotoSource)(((TappedEventArgs)e).Parameter);
        if (source.IsAddImage)
        {
            AddPhotoButton_Clicked(sender, e);
        }
    }

    private void BorderedEntry_Completed(object sender, EventArgs e)
    {
        enterCompleted(sender);
    }

    void enterCompleted(object sender)
    {
        if (sender is Entry entry)
        {
            if (entry.BindingContext is TariffValue tariff)
            {
                Model.EntryValueCompleted(tariff);
            }
        }
    }
    private void BorderedEntry_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (sender is Entry entry)
        {
            // An entry cleared to empty text is set to null, so the bound value holds null rather
            // than an empty string.
            if (e.NewTextValue != null && e.NewTextValue.Equals(string.Empty))
            {
                entry.Text = null;
            }
        }
    }

    private async void ImageButton_Pressed(object sender, TappedEventArgs e)
    {
        ToolTipFrame.Opacity = 0;
        ToolTipFrame.IsVisible = true;
        await ToolTipFrame.FadeTo(1, 200);
        // The hint stays fully visible for 1.5 seconds, then fades out and is hidden.
        Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1.5), async () =>
        {
            await ToolTipFrame.FadeTo(0, 200);
            ToolTipFrame.IsVisible = false;
        });
    }

    private void IsCorrect_CheckChanged(object sender, EventArgs e)
    {
        // A check change passes on no tariff value, unlike an edit to an entry.
        Model.EntryValueCompleted(null);
    }

    private void BorderedEntry_Unfocused(object sender, FocusEventArgs e)
    {
        if (sender is Entry entry)
        {
            if (entry.BindingContext is TariffValue tariff)
            {
                Model.EntryValueCompleted(tariff);
            }
        }
    }
    public async void ShowFullName()
    {
        // The full title is shown only when it differs from the shown title.
        if (Model.Title != Model.FullTitle)
        {
            FullTitleFrame.Opacity = 0;
            FullTitleFrame.IsVisible = true;
            await FullTitleFrame.FadeTo(1, 200);
            Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(2), async () =>
            {
                await FullTitleFrame.FadeTo(0, 200);
                FullTitleFrame.IsVisible = false;
            });
        }
    }
}
