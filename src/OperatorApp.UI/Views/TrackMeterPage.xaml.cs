/*
 * Shows meter readings for editing against a TrackMeterPageViewModel. In code, it builds one block
 * per parameter holding a nested list of tariff value cards, each with the previous reading, an
 * entry for the current reading and the consumption. Entry events hand the edited TariffValue to
 * the view model's EntryValueCompleted and flag typed input through IsUserEnter. Adding photos
 * runs in a fixed order: a file permission check, then disabling the page content, sliding a
 * gallery panel up over a dimming frame, and loading media assets. Applying the choice slides the
 * panel back, re-enables the content and tells the model to add the selected images. Tooltip and
 * full-title frames fade in and then fade out after a delay set through the dispatcher.
 */
using Microsoft.Maui.Controls.Shapes;
using OperatorApp.Core.Models;
using OperatorApp.UI.Controls;
using OperatorApp.UI.ViewModels;
using TimeSpan = System.TimeSpan;

namespace OperatorApp.UI.Views;

public partial class TrackMeterPage : BaseContentPage
{
	/// <summary>
	/// Casts BindingContext on every access, so the handlers always reach whatever view model is
	/// bound at that moment; the two handlers that use Model?. also tolerate a null context.
	/// </summary>
	private TrackMeterPageViewModel Model => (TrackMeterPageViewModel)BindingContext;

	/// <summary>
	///     Конструктор.
	/// </summary>
	/// <param name="viewModel"> Модель представления. </param>
	public TrackMeterPage(TrackMeterPageViewModel viewModel)
	{
		// Set before InitializeComponent so bindings declared in XAML find the view model as soon
		// as they are created.
		BindingContext = viewModel;

		InitializeComponent();

		// Each parameter row, and each tariff value row inside it, is built in code.
		BindableLayout.SetItemTemplate(GroupedView, new DataTemplate(CreateTrackParameterView));
	}

	protected override bool OnBackButtonPressed()
	{
		// Returning true marks the back button press as handled, so the base page does not
		// navigate back from here.
		return true;
	}

	/// <inheritdoc />
	protected override void OnAppearing()
	{
		base.OnAppearing();

		ToolTipFrame.TranslationX = 0;
		// Places the tooltip 18 units below the status image button and as wide as the header
		// frame; these values are read from the current layout each time the page appears.
		ToolTipFrame.TranslationY = StatusImageButton.Y + 18;
		ToolTipFrame.WidthRequest = HeaderFrame.Width;

		// Resets the dimming overlay so it starts transparent whenever the page reappears.
		GrayFrame.Opacity = 0;

		// Re-enables the content in case the page was left while the gallery panel had disabled
		// it.
		MeterPageContent.IsEnabled = true;
	}

	/// <inheritdoc />
	protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);

		// A zero-length translation of height minus Y moves the gallery's top edge instantly to
		// the bottom of mainAbsLayout, hiding it; for example, height 800 and Y 100 give
		// TranslationY 700, which puts the top at 800.
		var height = mainAbsLayout.Height;
		await GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 0);
	}

	private async void SelectImagesApply_Clicked(object sender, EventArgs e)
	{
		var height = mainAbsLayout.Height;
		// The slide-out and the fade run together over 300 ms; the overlay is hidden only after
		// both finish, so it stops covering the page only when it is fully transparent.
		await Task.WhenAll(
			GalleryFrame.TranslateTo(0, height - GalleryFrame.Y, 300),
			GrayFrame.FadeTo(0, 300));

		GrayFrame.IsVisible = false;

		MeterPageContent.IsEnabled = true;

		// The model receives the selection first, and only then is its loaded media asset list
		// cleared.
		Model.OnAddSelecetdImages();
		Model.ClearMediAssets();
	}

	private async void AddPhotoButton_Clicked(object sender, EventArgs e)
	{
		var _permissionStatus = await Model.CheckAndRequestFilesPermission();

		// Without granted permission nothing changes: the content stays enabled and the panel
		// stays hidden.
		if(_permissionStatus != PermissionStatus.Granted)
		{
			return;
		}

		var height = mainAbsLayout.Height;

		MeterPageContent.IsEnabled = false;

		GrayFrame.IsVisible = true;
		// Moves the panel's top to 40% of the layout height; with height 800 and Y 100 the
		// translation is 220, so the top sits at 320 and the panel covers the lower 60%. Unlike
		// closing, the slide and the fade run one after the other.
		await GalleryFrame.TranslateTo(0, height * 0.4 - GalleryFrame.Y, 300);
		await GrayFrame.FadeTo(0.5, 300);

		// Assets are loaded only after the panel is shown, so the panel is on screen while loading
		// runs.
		await Model.LoadMediaAssets();
	}

	private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
	{
		// Only the tile flagged IsAddImage opens the gallery; taps on ordinary photo tiles do
		// nothing here.
		if(((MeterPhotoSource)((TappedEventArgs)e).Parameter).IsAddImage)
		{
			// Calls the async void handler without awaiting it, so the tap returns while the
			// permission check and the animations continue.
			AddPhotoButton_Clicked(sender, e);
		}
	}

	private void BorderedEntry_Completed(object sender, EventArgs e)
	{
		// Both completion and loss of focus go through enterCompleted, so pressing Enter and then
		// leaving the field reports the same value twice.
		enterCompleted(sender);
	}

	private void BorderedEntry_Unfocused(object sender, FocusEventArgs e)
	{
		enterCompleted(sender);
	}

	private void enterCompleted(object sender)
	{
		// Only entries built by CreateTrackValueView carry a TariffValue context; any other sender
		// is ignored.
		if(sender is Entry entry && entry.BindingContext is TariffValue tariffValue)
		{
			Model.EntryValueCompleted(tariffValue);
		}
	}

	private void BorderedEntry_TextChanged(object sender, TextChangedEventArgs e)
	{
		var _entry = sender as Entry;

		if(_entry is not null)
		{
			// An empty string becomes null so the bound Value gets null, not an empty string; if
			// this raises TextChanged again, NewTextValue is null and this branch is skipped.
			if(e.NewTextValue is not null && e.NewTextValue.Equals(string.Empty))
			{
				_entry.Text = null;
			}

			var _context = _entry.BindingContext;

			// Text set by the binding while the entry is not focused does not count as user input;
			// only changes made while the field has focus set IsUserEnter.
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
		// Any toggle of the warning switch reruns the whole model validation.
		Model?.Validate();
	}

	private void CheckBox_CheckChanged(object sender, EventArgs e)
	{
		// Passes null rather than a specific TariffValue, since the check box is not tied to one
		// value row.
		Model?.EntryValueCompleted(null);
	}

	private async void ImageButton_Pressed(object sender, TappedEventArgs e)
	{
		// Opacity is reset before showing so the fade-in always starts from transparent; each
		// press schedules its own hide 1.5 seconds after the fade-in ends.
		ToolTipFrame.Opacity = 0;
		ToolTipFrame.IsVisible = true;
		await ToolTipFrame.FadeTo(1.0, 200);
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
			// Stays visible for 2 seconds after fading in, then fades out and is hidden again.
			Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(2.0),
				async () =>
				{
					await FullTitleFrame.FadeTo(0, 200);
					FullTitleFrame.IsVisible = false;
				});
		}
	}

	/// <summary>
	/// Template for one parameter; its BindingContext supplies ParamName, ManyUnits, UnitsList,
	/// UnitSelectedIndex, Unit and Values. The 0.33/0.34/0.33 star columns match the value cards,
	/// so the header lines up with the reading columns.
	/// </summary>
	private object CreateTrackParameterView()
	{
		global::Microsoft.Maui.Controls.StackLayout rootLayout = new global::Microsoft.Maui.Controls.StackLayout();
		rootLayout.Spacing = 2D;

		global::Microsoft.Maui.Controls.Grid headerGrid = new global::Microsoft.Maui.Controls.Grid();
		headerGrid.Margin = new global::Microsoft.Maui.Thickness(0D, 2D, 0D, 0D);
		headerGrid.ColumnDefinitions = new global::Microsoft.Maui.Controls.ColumnDefinitionCollection(new global::Microsoft.Maui.Controls.ColumnDefinition[] {
						new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(0.33, global::Microsoft.Maui.GridUnitType.Star)),
						new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(0.34, global::Microsoft.Maui.GridUnitType.Star)),
						new global::Microsoft.Maui.Controls.ColumnDefinition(new global::Microsoft.Maui.GridLength(0.33, global::Microsoft.Maui.GridUnitType.Star))});
		headerGrid.ColumnSpacing = 0D;

		global::Microsoft.Maui.Controls.Label nameLabel = new global::Microsoft.Maui.Controls.Label();
		// The name spans the first two columns, leaving the third for the unit.
		global::Microsoft.Maui.Controls.Grid.SetColumnSpan(nameLabel, 2);
		nameLabel.Margin = new global::Microsoft.Maui.Thickness(20D, 0D, 0D, 0D);
		nameLabel.Style = (global::Microsoft.Maui.Controls.Style)FindResource("HeaderStyle16");
		nameLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("ParamName"));
		nameLabel.TextColor = global::Microsoft.Maui.Graphics.Colors.Black;
		nameLabel.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
		headerGrid.Children.Add(nameLabel);

		global::Microsoft.Maui.Controls.Border unitBorder = new global::Microsoft.Maui.Controls.Border();
		global::Microsoft.Maui.Controls.Grid.SetColumn(unitBorder, 2);
		unitBorder.Padding = new global::Microsoft.Maui.Thickness(0D);
		unitBorder.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
		// The picker border and the plain unit label share column 2; ManyUnits shows the picker,
		// and its inverse through InverseBooleanConverter shows the label, so exactly one is
		// visible.
		unitBorder.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("ManyUnits"));
		unitBorder.Stroke = global::Microsoft.Maui.Controls.Brush.Gray;
		unitBorder.StrokeThickness = 1D;

		global::Microsoft.Maui.Controls.Picker unitPicker = new global::Microsoft.Maui.Controls.Picker();
		unitPicker.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
		unitPicker.HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center;
		unitPicker.ItemDisplayBinding = new global::Microsoft.Maui.Controls.Binding("ShortName");
		unitPicker.SetBinding(global::Microsoft.Maui.Controls.Picker.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("UnitsList"));
		unitPicker.SetBinding(global::Microsoft.Maui.Controls.Picker.SelectedIndexProperty, new global::Microsoft.Maui.Controls.Binding("UnitSelectedIndex"));
		unitPicker.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
		unitPicker.WidthRequest = 90D;
		unitBorder.Content = unitPicker;
		headerGrid.Children.Add(unitBorder);

		global::Microsoft.Maui.Controls.Label unitLabel = new global::Microsoft.Maui.Controls.Label();
		global::Microsoft.Maui.Controls.Grid.SetColumn(unitLabel, 2);
		unitLabel.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand;
		unitLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("ManyUnits", converter: (global::Microsoft.Maui.Controls.IValueConverter)FindResource("InverseBooleanConverter")));
		unitLabel.Style = (global::Microsoft.Maui.Controls.Style)FindResource("HeaderStyle16");
		unitLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("Unit.ShortName"));
		unitLabel.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
		headerGrid.Children.Add(unitLabel);

		rootLayout.Children.Add(headerGrid);

		global::Microsoft.Maui.Controls.StackLayout valuesLayout = new global::Microsoft.Maui.Controls.StackLayout();
		// Each item of Values becomes one card built by CreateTrackValueView, with that item as
		// its BindingContext.
		valuesLayout.SetBinding(global::Microsoft.Maui.Controls.BindableLayout.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("Values"));
		valuesLayout.Spacing = 4D;
		global::Microsoft.Maui.Controls.BindableLayout.SetItemTemplate(valuesLayout, new global::Microsoft.Maui.Controls.DataTemplate(CreateTrackValueView));
		rootLayout.Children.Add(valuesLayout);

		return rootLayout;
	}

	/// <summary>
	/// Looks a key up in the page's own resources first and then in the application resources; it
	/// returns null when neither has the key, which leaves styles and converters unset.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out object value))
		{
			return value;
		}
		if (global::Microsoft.Maui.Controls.Application.Current != null
			&& global::Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}
		return null;
	}

	/// <summary>
	/// Builds one tariff value row of a parameter; its BindingContext is the TariffValue.
	/// </summary>
	private object CreateTrackValueView()
	{
		// The grid has five auto rows: row 0 is the tariff header, row 1 the captions, row 2 the
		// dates and previous unit, row 3 the values, and row 4 stays empty.
		var secondaryTextColor = Color.FromArgb("#383838");
		var dividerColor = Color.FromArgb("#EBEAEF");

		var container = new StackLayout {
			Padding = new Thickness(0),
			BackgroundColor = Colors.Transparent,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Spacing = 0
		};

		var card = new Border {
			Padding = new Thickness(0),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Style = (Style)FindResource("BorderRoundStyle")
		};

		var grid = new Grid {
			Margin = new Thickness(0),
			ColumnDefinitions = {
				new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(0.34, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(0.33, GridUnitType.Star))
			},
			ColumnSpacing = 0,
			RowDefinitions = {
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			},
			RowSpacing = 0,
			VerticalOptions = LayoutOptions.Fill
		};

		var tariffHeader = new Label {
			BackgroundColor = (Color)FindResource("MeterTariffHeaderColor"),
			FontSize = 16,
			HeightRequest = 32,
			HorizontalOptions = LayoutOptions.Fill,
			Style = (Style)FindResource("CellLabelStyle"),
			TextColor = (Color)FindResource("MeterTariffHeaderTextColor")
		};
		Grid.SetColumn(tariffHeader, 0);
		Grid.SetColumnSpan(tariffHeader, 3);
		// The tariff header appears only when TariffVisible is true.
		tariffHeader.SetBinding(VisualElement.IsVisibleProperty, new Binding("TariffVisible"));
		tariffHeader.SetBinding(Label.TextProperty, new Binding("TariffName"));
		// When TariffNumber equals "2", the trigger swaps the header's background and text colour
		// for the second tariff.
		var secondTariffTrigger = new DataTrigger(typeof(Label)) {
			Binding = new Binding("TariffNumber"),
			Value = "2"
		};
		secondTariffTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#396EEE") });
		secondTariffTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("MeterTariff2HeaderTextColor") });
		tariffHeader.Triggers.Add(secondTariffTrigger);
		grid.Children.Add(tariffHeader);

		var previousCaption = new Label {
			LineBreakMode = LineBreakMode.WordWrap,
			MaxLines = 2,
			Opacity = 0.6,
			Style = (Style)FindResource("CellLabelStyle"),
			Text = "Предыдущее показание",
			TextColor = secondaryTextColor
		};
		Grid.SetRow(previousCaption, 1);
		Grid.SetColumn(previousCaption, 0);
		grid.Children.Add(previousCaption);

		// Shades the current-reading column across rows 1 to 3; it is added before the caption and
		// entry so that those draw on top of it.
		var currentBackground = new StackLayout {
			BackgroundColor = Color.FromArgb("#CFEFFF")
		};
		Grid.SetRow(currentBackground, 1);
		Grid.SetRowSpan(currentBackground, 3);
		Grid.SetColumn(currentBackground, 1);
		grid.Children.Add(currentBackground);

		var currentCaption = new Label {
			LineBreakMode = LineBreakMode.WordWrap,
			MaxLines = 2,
			Style = (Style)FindResource("CellLabelStyle"),
			Text = "Текущее показание"
		};
		Grid.SetRow(currentCaption, 1);
		Grid.SetColumn(currentCaption, 1);
		grid.Children.Add(currentCaption);

		var consumptionCaption = new Label {
			MaxLines = 2,
			Style = (Style)FindResource("CellLabelStyle"),
			Text = "Потребление"
		};
		Grid.SetRow(consumptionCaption, 1);
		Grid.SetColumn(consumptionCaption, 2);
		grid.Children.Add(consumptionCaption);

		var datesGrid = new Grid {
			Padding = new Thickness(0),
			ColumnDefinitions = {
				new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(0.34, GridUnitType.Star)),
				new ColumnDefinition(new GridLength(0.33, GridUnitType.Star))
			},
			RowDefinitions = {
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};
		Grid.SetRow(datesGrid, 2);
		Grid.SetColumnSpan(datesGrid, 3);

		var previousDate = new Label {
			Opacity = 0.6,
			Style = (Style)FindResource("CellLabelStyle"),
			TextColor = secondaryTextColor,
			TranslationY = -2
		};
		Grid.SetColumn(previousDate, 0);
		// Visibility follows PrevValue through NullVisibilityConverter, not the date itself, so
		// the date is shown or hidden together with the previous reading.
		previousDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("PrevValue", converter: (IValueConverter)FindResource("NullVisibilityConverter")));
		// Renders the date as day.month.year followed by hours and minutes.
		previousDate.SetBinding(Label.TextProperty, new Binding("PrevDateValue", stringFormat: "{0:dd.MM.yyyy HH:mm}"));
		datesGrid.Children.Add(previousDate);

		var currentDate = new Label {
			Style = (Style)FindResource("CellLabelStyle"),
			TranslationY = -2
		};
		Grid.SetColumn(currentDate, 1);
		currentDate.SetBinding(Label.TextProperty, new Binding("DateValue", stringFormat: "{0:dd.MM.yyyy HH:mm}"));
		datesGrid.Children.Add(currentDate);

		var previousUnit = new Label {
			Opacity = 0.6,
			Style = (Style)FindResource("CellLabelStyle"),
			TextColor = secondaryTextColor,
			TranslationY = -6
		};
		Grid.SetRow(previousUnit, 1);
		previousUnit.SetBinding(VisualElement.IsVisibleProperty, new Binding("PrevUnitVisible"));
		// Reads the unit from the parent parameter's PrevUnit; the label is shown only when
		// PrevUnitVisible is true.
		previousUnit.SetBinding(Label.TextProperty, new Binding("Parent.PrevUnit.ShortName"));
		datesGrid.Children.Add(previousUnit);

		grid.Children.Add(datesGrid);

		var leftDivider = new Line {
			Stroke = new SolidColorBrush(dividerColor),
			Style = (Style)FindResource("LineDivider"),
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(leftDivider, 3);
		Grid.SetColumn(leftDivider, 0);
		grid.Children.Add(leftDivider);

		var rightDivider = new Line {
			Stroke = new SolidColorBrush(dividerColor),
			Style = (Style)FindResource("LineDivider"),
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(rightDivider, 3);
		Grid.SetColumn(rightDivider, 2);
		grid.Children.Add(rightDivider);

		var previousValue = new Label {
			FontSize = 14,
			HorizontalOptions = LayoutOptions.Center,
			Opacity = 0.6,
			Style = (Style)FindResource("SubHeaderStyle"),
			TextColor = secondaryTextColor
		};
		Grid.SetRow(previousValue, 3);
		Grid.SetColumn(previousValue, 0);
		// F3 shows three decimals, so 123.4 appears as 123.400; a null previous reading shows the
		// fixed fallback text.
		previousValue.SetBinding(Label.TextProperty, new Binding("PrevValue", stringFormat: "{0:F3}") { TargetNullValue = "Нет" });
		grid.Children.Add(previousValue);

		var valueBorder = new Border {
			Margin = new Thickness(0),
			Padding = new Thickness(1, 1),
			HorizontalOptions = LayoutOptions.Fill,
			Stroke = Brush.Gray,
			StrokeThickness = 1
		};
		Grid.SetRow(valueBorder, 3);
		Grid.SetColumn(valueBorder, 1);
		// The border's background is bound to ValueBorderColor and its padding is 1, so only a
		// one-unit frame around the white entry shows that colour.
		valueBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("ValueBorderColor"));

		var valueEntry = new BorderedEntry {
			Margin = new Thickness(0),
			BackgroundColor = Colors.White,
			FontSize = 14,
			HeightRequest = 27,
			HorizontalTextAlignment = TextAlignment.Center,
			Keyboard = Keyboard.Numeric,
			Placeholder = "Ввести",
			VerticalOptions = LayoutOptions.Center,
			VerticalTextAlignment = TextAlignment.Center
		};
		valueEntry.Completed += BorderedEntry_Completed;
		valueEntry.SetDynamicResource(Entry.FontFamilyProperty, "RobotoMediumFontFamily");
		// The entry is disabled once Meter.Sended is true, inverted through
		// InverseBooleanConverter.
		valueEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("Meter.Sended", converter: (IValueConverter)FindResource("InverseBooleanConverter")));
		// Entry text binds two-way by default, so typed text is written back to the TariffValue's
		// Value before the completion handlers run.
		valueEntry.SetBinding(Entry.TextProperty, new Binding("Value"));
		valueEntry.TextChanged += BorderedEntry_TextChanged;
		valueEntry.Unfocused += BorderedEntry_Unfocused;
		valueBorder.Content = valueEntry;
		grid.Children.Add(valueBorder);

		var consumptionValue = new Label {
			FontSize = 14,
			HorizontalOptions = LayoutOptions.Center,
			Opacity = 0.5,
			Style = (Style)FindResource("HeaderStyle")
		};
		Grid.SetRow(consumptionValue, 3);
		Grid.SetColumn(consumptionValue, 2);
		// Consumption uses three decimals like the previous reading and shows "--" when it is
		// null.
		consumptionValue.SetBinding(Label.TextProperty, new Binding("Consumption", stringFormat: "{0:F3}") { TargetNullValue = "--" });
		grid.Children.Add(consumptionValue);

		// The card sits inside a transparent container, and that container is the view returned
		// for each tariff value.
		card.Content = grid;
		container.Children.Add(card);
		return container;
	}
}
