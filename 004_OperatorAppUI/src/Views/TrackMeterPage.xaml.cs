using OperatorApp.Core.Helpers;
using OperatorApp.Core.Models;
using OperatorApp.UI.ViewModels;
using TimeSpan = System.TimeSpan;

namespace OperatorApp.UI.Views;

public partial class TrackMeterPage : BaseContentPage
{
	private TrackMeterPageViewModel Model => (TrackMeterPageViewModel)BindingContext;

	/// <summary>
	///     Конструктор.
	/// </summary>
	/// <param name="viewModel"> Модель представления. </param>
	public TrackMeterPage(TrackMeterPageViewModel viewModel)
	{
		// BindingContext is set before InitializeComponent so the XAML bindings resolve against
		// the view model on first load, and Model can be used from the first event onward.
		BindingContext = viewModel;

		InitializeComponent();
	}

	/// <inheritdoc />
	protected override void OnAppearing()
	{
		base.OnAppearing();

		var _ = mainAbsLayout.Width;

		var headerH = mainAbsLayout.Height;

		ToolTipFrame.TranslationX = 0;
		ToolTipFrame.TranslationY = StatusImageButton.Y + 18;
		ToolTipFrame.WidthRequest = HeaderFrame.Width;

		GrayFrame.Opacity = 0;

		MeterPageContent.IsEnabled = true;
	}

	/// <inheritdoc />
	protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);

		var height = mainAbsLayout.Height;
		// Duration 0 puts the gallery just below the visible layout at once, so it starts hidden
		// and later slides up.
		await GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 0);
	}

	private async void SelectImagesApply_Clicked(object sender, EventArgs e)
	{
		var height = mainAbsLayout.Height;
		// The panel slides away and the dimming fades out together. The overlay is hidden and the
		// page is re-enabled only after both finish.
		await Task.WhenAll(
			GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 300),
			GrayFrame.FadeTo(0, 300));

		GrayFrame.IsVisible = false;

		MeterPageContent.IsEnabled = true;

		// Selected images are added before the media assets are cleared, so the selection is read
		// while it still exists.
		Model.OnAddSelecetdImages();
		Model.ClearMediAssets();
	}

	private async void AddPhotoButton_Clicked(object sender, EventArgs e)
	{
		var _permissionStatus = await Model.CheckAndRequestFilesPermission();

		if(_permissionStatus != PermissionStatus.Granted)
		{
			return;
		}

		var height = mainAbsLayout.Height;

		MeterPageContent.IsEnabled = false;

		GrayFrame.IsVisible = true;
		// The gallery moves up until its top sits at 40% of the layout height. For a layout 800
		// high it ends 320 from the top.
		await GalleryFrame.TranslateTo(0, height * 0.4 - GalleryFrame.Y, 300);
		await GrayFrame.FadeTo(0.5, 300);

		// Assets load only after the panel is open, and only once file permission is granted,
		// because the method returns early otherwise.
		await Model.LoadMediaAssets();
	}

	private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
		if(((MeterPhotoSource)((TappedEventArgs)e).Parameter).IsAddImage)
		{
			AddPhotoButton_Clicked(sender, e);
		}
	}

	private void BorderedEntry_Completed(object sender, EventArgs e)
	{
		enterCompleted(sender);
	}

	private void BorderedEntry_Unfocused(object sender, FocusEventArgs e)
	{
		enterCompleted(sender);
	}

	private void enterCompleted(object sender)
	{
		if(sender is Entry _enty && _enty.BindingContext is TariffValue _sender)
		{
			Model.EntryValueCompleted(_sender);
		}
	}

	private void BorderedEntry_TextChanged(object sender, TextChangedEventArgs e)
	{
		var _entry = sender as Entry;

		if(_entry is not null)
		{
			// An empty string becomes null, so a cleared field binds as no value.
			if(e.NewTextValue is not null && e.NewTextValue.Equals(string.Empty))
			{
				_entry.Text = null;
			}

			var _context = _entry.BindingContext;

			// A change is marked as user entry only while the field has focus. This keeps binding
			// updates from setting the flag.
			if(_entry.IsFocused)
			{
				if(_context is TariffValue _tariffValue)
				{
					_tariffValue.IsUserEnter = true;
				}
			}
		}
	}

	private void WarningSwitch_Toggled(object sender, ToggledEventArgs e)
	{
		Model?.Validate();
	}

	private void CheckBox_CheckChanged(object sender, EventArgs e)
	{
		Model?.EntryValueCompleted(null);
	}

	private async void ImageButton_Pressed(object sender, TappedEventArgs e)
	{
		ToolTipFrame.Opacity = 0;
		ToolTipFrame.IsVisible = true;
		await ToolTipFrame.FadeTo(1.0, 200);
		// The tooltip hides itself 1.5 s after its fade-in ends.
		Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1.5),
			async () =>
			{
				await ToolTipFrame.FadeTo(0, 200);
				ToolTipFrame.IsVisible = false;
			});
	}

	/// <summary>
	///     Показать полное наименование счетчика.
	/// </summary>
	public async void ShowFullName()
	{
		// Если полное наименование и сокращённое различаются.
		if(Model.Title != Model.FullTitle)
		{
			FullTitleFrame.Opacity = 0;
			FullTitleFrame.IsVisible = true;
			await FullTitleFrame.FadeTo(1.0, 200);
			Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(2.0),
				async () =>
				{
					await FullTitleFrame.FadeTo(0, 200);
					FullTitleFrame.IsVisible = false;
				});
		}
	}
}
