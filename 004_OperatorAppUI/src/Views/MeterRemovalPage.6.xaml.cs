using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MeterRemovalPage : BaseContentPage
{
	public MeterRemovalPage()
	{
        // ✅ Remove the Shell BackButton
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            IsVisible = false,
            IsEnabled = false
        });

        InitializeComponent();
	}

	private DataTemplate CreatePhotoItemTemplate()
	{
		// The factory runs once per item, so each thumbnail gets its own views and gesture
		// recognizers.
		return new DataTemplate(() =>
		{
			// Each thumbnail's BindingContext is its photo item, so the commands are looked up on
			// the nearest ancestor whose BindingContext is the page's MeterRemovalPageViewModel.
			var viewModelSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(MeterRemovalPageViewModel));

			var frame = new Frame
			{
				Padding = new Thickness(2),
				BackgroundColor = Color.FromArgb("#E3E3E3"),
				HasShadow = false
			};

			var showPhotoTap = new TapGestureRecognizer();
			showPhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowPhotoCommand", source: viewModelSource));
			// Passes the tapped item itself to the command.
			showPhotoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			showPhotoTap.Tapped += TapGestureRecognizer_Tapped;
			frame.GestureRecognizers.Add(showPhotoTap);

			var grid = new Grid();

			var photo = new Image
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 64,
				WidthRequest = 64
			};
			photo.SetBinding(Image.SourceProperty, new Binding("PhotoSource"));
			grid.Children.Add(photo);

			var deleteIcon = new Image
			{
				HorizontalOptions = LayoutOptions.End,
				Source = ImageSource.FromFile("close_white.png"),
				VerticalOptions = LayoutOptions.Start
			};
			// Hides the close icon on the "add photo" slot. The converter must be in page or
			// application resources under this key.
			deleteIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAddImage", converter: (IValueConverter)FindResource("InverseBooleanConverter")));

			var deletePhotoTap = new TapGestureRecognizer();
			deletePhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DeletePhotoCommand", source: viewModelSource));
			deletePhotoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			deleteIcon.GestureRecognizers.Add(deletePhotoTap);
			grid.Children.Add(deleteIcon);

			frame.Content = grid;
			return frame;
		});
	}

	/// <summary>
	/// Checks page resources first, then application resources. Returns null when neither holds the
	/// key or there is no current application.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;

		return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
	}
}
