using OperatorApp.UI.ViewModels;
using CommunityToolkit.Maui.Views;

namespace OperatorApp.UI.Views;

public partial class TrackTaskPage : BaseContentPage
{

    public TrackTaskPage(TrackTaskPageViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
    }

	private async void RecyclerView_RemainingItemsThresholdReached(object sender, EventArgs e)
	{

	}

	private async void OutstationCancelRequest_Clicked(object sender, EventArgs e)
	{
		// The popup needs this page's view model for the entity type and request id, so without
		// one the tap does nothing.
		if (BindingContext is not TrackTaskPageViewModel viewModel)
			return;

		

		var popup = new CancelCommunicationRequestPopup();
		popup.ViewModel.SelectedEntityType = viewModel.OperatorTypeEntity;
		popup.ViewModel.CommunicationRequestId = viewModel.CommunicationRequestId;
		// Subscribed before the popup is shown so a back request from the popup pops this page.
		popup.ViewModel.BackRequestEvent += Popup_BackRequestEvent; ;

		this.ShowPopup(popup);
	}

	private void Popup_BackRequestEvent(object? sender, EventArgs e)
	{
		try
		{
			this.Navigation.PopAsync();
		}
		catch { }
	}

	/// <summary>
	/// Page resources are searched before application resources, so a page-level style of the same
	/// key wins. Returns null when neither has the key or the value is not a Style, and the label
	/// then keeps its default look.
	/// </summary>
	private Style? FindStyle(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value as Style;

		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
			return appValue as Style;

		return null;
	}

	/// <summary>
	/// Builds one meter row: a tappable card with name and display text on the left and the
	/// read-step and process icons on the right.
	/// </summary>
	private DataTemplate CreateMeterItemTemplate()
	{
		return new DataTemplate(() =>
		{
			var root = new StackLayout { Padding = new Thickness(0, 0, 0, 0) };

			var card = new StackLayout
			{
				Padding = new Thickness(17, 8, 0, 8),
				BackgroundColor = Color.FromArgb("#D2ECFC"),
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center
			};

			var tapGesture = new TapGestureRecognizer();
			// The command is found on the page's view model through the ancestor binding context,
			// because the row's own context is the meter item. The item itself is passed as the
			// parameter.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
				new Binding("MeterSelectedCommand",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TrackTaskPageViewModel))));
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			card.GestureRecognizers.Add(tapGesture);

			// Meter name and display value
			var textStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Orientation = StackOrientation.Vertical,
				Spacing = 4
			};

			var nameLabel = new Label { Style = FindStyle("CardStyle") };
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
			textStack.Children.Add(nameLabel);

			var displayLabel = new Label { Style = FindStyle("CardStyle") };
			displayLabel.SetBinding(Label.TextProperty, new Binding("DisplayProperty"));
			textStack.Children.Add(displayLabel);

			card.Children.Add(textStack);

			// Status icons
			var statusStack = new StackLayout
			{
				Padding = new Thickness(0, 0, 10, 0),
				HorizontalOptions = LayoutOptions.End,
				Orientation = StackOrientation.Horizontal,
				Spacing = 4,
				VerticalOptions = LayoutOptions.Center
			};

			var readStepImage = new Image
			{
				IsVisible = false,
				Opacity = 0.48,
				Source = ImageSource.FromFile("hourglass_empty.png"),
				WidthRequest = 28
			};

			// ReadDataStep is compared with the strings "1", "2" and "3". Any other value leaves
			// the icon hidden, and even a match shows it only when IsOneMeter is true.
			var waitingTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("ReadDataStep"), Value = "1" };
			waitingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = new Binding("IsOneMeter") });
			waitingTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("hourglass_empty.png") });
			readStepImage.Triggers.Add(waitingTrigger);

			var infoTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("ReadDataStep"), Value = "2" };
			infoTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = new Binding("IsOneMeter") });
			infoTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("status_imp_info.png") });
			readStepImage.Triggers.Add(infoTrigger);

			var alarmTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("ReadDataStep"), Value = "3" };
			alarmTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = new Binding("IsOneMeter") });
			alarmTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("ic_status_alarm.png") });
			// Only the alarm state raises the icon from 0.48 to full opacity.
			alarmTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
			readStepImage.Triggers.Add(alarmTrigger);

			statusStack.Children.Add(readStepImage);

			var processImage = new Image
			{
				HorizontalOptions = LayoutOptions.Center,
				Source = ImageSource.FromFile("navigate_next.png"),
				WidthRequest = 28
			};
			// Opacity comes from the item. The ProcessStatus triggers swap only the source, so a
			// status other than "1" or "2" keeps the navigate_next icon.
			processImage.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));

			var processOkTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("ProcessStatus"), Value = "2" };
			processOkTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("ic_status_ok.png") });
			processImage.Triggers.Add(processOkTrigger);

			var processPendingTrigger = new DataTrigger(typeof(Image)) { Binding = new Binding("ProcessStatus"), Value = "1" };
			processPendingTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("status_ok_gray.png") });
			processImage.Triggers.Add(processPendingTrigger);

			statusStack.Children.Add(processImage);

			card.Children.Add(statusStack);
			root.Children.Add(card);

			return root;
		});
	}
}
