/*
 * Code-behind for a meter installation page that animates a photo gallery panel, routes entry
 * edits to the view model and shows short-lived pop-ups. The gallery starts parked below the
 * visible area when the page is navigated to. Adding a photo first asks the view model for file
 * permission. On grant, it disables the page content, slides the gallery up and dims a gray
 * overlay before loading media assets. Applying the selection reverses those animations,
 * re-enables the content and hands the chosen images to the view model.
 */
using OperatorApp.Core.Models;
using OperatorApp.UI.Controls;
using OperatorApp.Resources;
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

public partial class MeterInstallPage : BaseContentPage
{
	MeterInstallPageViewModel Model => (MeterInstallPageViewModel)BindingContext;

	public MeterInstallPage(MeterInstallPageViewModel viewModel)
	{
		// The binding context is set before InitializeComponent, so the XAML bindings resolve
		// against the view model from the start.
		BindingContext = viewModel;
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		ToolTipFrame.TranslationX = 0;
		ToolTipFrame.TranslationY = StatusImageButton.Y + 18;
		ToolTipFrame.WidthRequest = HeaderFrame.Width;

		// The overlay is reset to transparent and the content re-enabled, undoing the state the
		// gallery flow applies.
		GrayFrame.Opacity = 0;
		MeterPageContent.IsEnabled = true;
	}

	protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);

		var h = mainAbsLayout.Height;
		// A duration of 0 moves the gallery at once so its top sits at the layout height; with
		// height 800 and Y 500 it shifts by 300.
		await GalleryFrame.TranslateTo(0, h - GalleryFrame.Y, 0);
	}

	async void AddPhotoButton_Clicked(object sender, EventArgs e)
	{
		if (await Model.CheckAndRequestFilesPermission() is PermissionStatus.Granted)
		{
			var h = mainAbsLayout.Height;
			MeterPageContent.IsEnabled = false;
			GrayFrame.IsVisible = true;

			// This raises the gallery's top to 40% of the height: 800 × 0.4 − 500 = −180, leaving
			// its top at 320.
			await GalleryFrame.TranslateTo(0, h * 0.4 - GalleryFrame.Y, 300);
			await GrayFrame.FadeTo(0.5, 300);
			await Model.LoadMediaAssets();
		}
	}
	void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
		// Only the add-image tile opens the gallery; taps on other photos are ignored.
		if (((MeterPhotoSource)((TappedEventArgs)e).Parameter).IsAddImage)
			AddPhotoButton_Clicked(sender, e);
	}

	async void SelectImagesApply_Clicked(object sender, EventArgs e)
	{
		var h = mainAbsLayout.Height;
		await Task.WhenAll(
			GalleryFrame.TranslateTo(0, h - GalleryFrame.Y, 300),
			GrayFrame.FadeTo(0, 300));
		GrayFrame.IsVisible = false;
		MeterPageContent.IsEnabled = true;
		// The selected images are added before the assets are cleared, so the selection is read
		// first.
		Model.OnAddSelecetdImages();
		Model.ClearMediAssets();
	}

	void BorderedEntry_Completed(object sender, EventArgs e)
	{
		enterCompleted(sender);
	}

	void BorderedEntry_Unfocused(object sender, FocusEventArgs e)
	{
		enterCompleted(sender);
	}

	void enterCompleted(object sender)
	{
		if (sender is Entry entry)
		{
			var tariffValue = entry.BindingContext as TariffValue;
			if (tariffValue != null)
			{
				Model.EntryValueCompleted(tariffValue);
			}
		}
	}

	void BorderedEntry_TextChanged(object sender, TextChangedEventArgs e)
	{
		// An emptied entry is set to null, so the bound value becomes null instead of an empty
		// string.
		if (sender is Entry entry && e.NewTextValue != null)
			if (e.NewTextValue.Equals(String.Empty))
				entry.Text = null;
	}

	async void ImageButton_Pressed(object sender, TappedEventArgs e)
	{
		ToolTipFrame.Opacity = 0;
		ToolTipFrame.IsVisible = true;
		await ToolTipFrame.FadeTo(1, 200);

		// The tooltip fades out 1.5 seconds after its fade-in finishes.
		this.Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1.5), async () =>
		{
			await ToolTipFrame.FadeTo(0, 200);
			ToolTipFrame.IsVisible = false;

		});
	}

	private void IsCorrect_CheckChanged(object sender, EventArgs e)
	{
		Model?.EntryValueCompleted(null);
	}

	private void BorderedEditor_TextChanged(object sender, TextChangedEventArgs e)
	{
		Model?.Validate();
	}

	private async void TimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(Model.Time) && Model != null)
		{
			await Model?.Validate();
		}
	}

	public async void ShowFullName()
	{
		if (Model.Title != Model.FullTitle)
		{
			FullTitleFrame.Opacity = 0;
			FullTitleFrame.IsVisible = true;
			await FullTitleFrame.FadeTo(1, 200);

			this.Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(2), async () =>
			{
				await FullTitleFrame.FadeTo(0, 200);
				FullTitleFrame.IsVisible = false;

			});
		}
	}
}
