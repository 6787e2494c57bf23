using OperatorApp.UI.AppSettings;
using OperatorApp.UI.Controls;
using OperatorApp.UI.Extensions;
using OperatorApp.UI.Messages;
using OperatorApp.UI.ViewModels;
using OperatorApp.UI.ViewModels.Base;
using OperatorApp.UI.Views.TaskTabPanelPages;
using System;
using System.ComponentModel;
using OperatorApp.UI.Models;
using OperatorApp.UI.Converters;
using Microsoft.Maui.Layouts;

namespace OperatorApp.UI.Views
{
	public partial class MeterRemovalPage : BaseContentPage
	{
		private readonly TasksListViewModel _taskListViewModel;
		MeterDataViewModel meterViewModel = new();
		private bool _contentLoaded;
		bool _photoSourceTapVisible;

		private AbsoluteLayout mainAbsLayout2;
		private ContentView MeterPageContent;
		private Frame HeaderFrame;
		private Image StatusImageButton;
		private StackLayout GroupedView;
		private Frame GrayFrame;
		private PhotoGallery GalleryFrame;
		private Border FullTitleFrame;
		private Border ToolTipFrame;

		public MeterRemovalPage(TasksListViewModel taskListViewModel)
		{
			InitializeComponent();
			// Falls back to an empty view model so the page can still be built when the task has
			// none.
			meterViewModel = taskListViewModel.SelectedTask.VMMeterReplaceMaster.MeterViewModel ?? new();
			BindingContext = meterViewModel;
			// Another sync can swap in a new view model. Both the binding and the field are
			// replaced together on the main thread, so the checkbox handlers keep acting on the
			// view model that is on screen.
			MessagingCenter.Subscribe<MeterViewModel, MeterViewModel>(this, nameof(MessageNames.MeterSync), (sender, meter) =>
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					BindingContext = meter;
					meterViewModel = meter;
				});
			});
			_taskListViewModel = taskListViewModel;
		}

		public MeterRemovalPage(MeterDataViewModel vm)
		{
			InitializeComponent();
			BindingContext = vm;
		}

		private void InitializeComponent()
		{
			Resources = new ResourceDictionary
			{
				{ "MeterListConverter", new MeterListConverter() },
				{ "MeterList2Converter", new MeterList2Converter() },
				{ "MeterList3Converter", new MeterList3Converter() },
				{ "E2C_SearchBarTextChanged", new SearchBarTextChangedEventToCommandConverter() }
			};

			Shell.SetTitleView(this, new ContentView { ControlTemplate = FindResource<ControlTemplate>("TitleViewTemplate") });

			var headerTitleLabel = new Label
			{
				FontSize = 14,
				Style = FindResource<Style>("SubHeaderStyle"),
				Text = "Демонтируемый прибор",
				TextColor = Colors.Black
			};

			StatusImageButton = new Image
			{
				HeightRequest = 28,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				IsVisible = false,
				Source = ImageSource.FromFile("ic_status_ok.png"),
				WidthRequest = 28
			};
			StatusImageButton.Triggers.Add(CreateDataTrigger(typeof(Image), "Meter.ProcessStatus", "2",
				new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
			var statusTap = new TapGestureRecognizer();
			statusTap.Tapped += ImageButton_Pressed;
			StatusImageButton.GestureRecognizers.Add(statusTap);

			var statusGrayButton = new ImageButton
			{
				HeightRequest = 28,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				IsVisible = false,
				Source = ImageSource.FromFile("status_ok_gray.png"),
				WidthRequest = 28
			};
			statusGrayButton.Triggers.Add(CreateDataTrigger(typeof(ImageButton), "Meter.ProcessStatus", "1",
				new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));

			var headerRow = new StackLayout
			{
				Padding = new Thickness(0, 2, 4, 2),
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Children = { headerTitleLabel, StatusImageButton, statusGrayButton }
			};

			var meterTitleLabel = new Label
			{
				FontSize = 14,
				Style = FindResource<Style>("SubHeaderStyle"),
				TextColor = Colors.Black
			};
			meterTitleLabel.SetBinding(Label.TextProperty, "MeterTitle");

			var isCorrectCheckBox = new CheckBoxCustom { HorizontalOptions = LayoutOptions.End };
			isCorrectCheckBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.IsDataCorrect");
			isCorrectCheckBox.SetValue(CheckBoxCustom.TextProperty, "Соответствует");
			isCorrectCheckBox.tapped += IsCorrect_CheckChanged;

			var correctWarning = new InlineNotification();
			correctWarning.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("CorrectWarning", converter: FindResource<IValueConverter>("NullVisibilityConverter")));
			correctWarning.SetBinding(InlineNotification.TextProperty, "CorrectWarning");

			var meterProperties = new StackLayout
			{
				Padding = new Thickness(0, 0, 0, 6),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Spacing = 0
			};
			meterProperties.SetBinding(BindableLayout.ItemsSourceProperty, "MeterProperties");
			BindableLayout.SetItemTemplate(meterProperties, new DataTemplate(CreateMeterPropertyItem));

			HeaderFrame = new Frame
			{
				Padding = FindResource<Thickness>("ApplicationInnerLayoutThicknes"),
				Style = FindResource<Style>("FrameStyle"),
				Content = new StackLayout
				{
					Padding = new Thickness(0),
					Children = { headerRow, meterTitleLabel, isCorrectCheckBox, correctWarning, meterProperties }
				}
			};
			HeaderFrame.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("MeterTitle", converter: FindResource<IValueConverter>("NullVisibilityConverter")));

			var communicationValueLabel = new Label();
			Grid.SetColumn(communicationValueLabel, 1);
			communicationValueLabel.SetBinding(Label.TextProperty, "Communication.CommunicationType.Name");

			var communicationFrame = new Frame
			{
				Padding = FindResource<Thickness>("ApplicationInnerLayoutThicknes"),
				Style = FindResource<Style>("FrameStyle"),
				Content = new Grid
				{
					Padding = new Thickness(0),
					ColumnDefinitions =
					{
						new ColumnDefinition(new GridLength(0.45, GridUnitType.Star)),
						new ColumnDefinition(new GridLength(0.55, GridUnitType.Star))
					},
					Children = { new Label { Text = "Тип связи" }, communicationValueLabel }
				}
			};

			var lastReadingsLabel = new Label
			{
				Margin = new Thickness(20, 2, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				IsVisible = false,
				Style = FindResource<Style>("HeaderStyle16"),
				Text = "Последние показания",
				TextColor = Colors.Black
			};

			GroupedView = new StackLayout
			{
				Padding = new Thickness(0),
				BackgroundColor = Colors.Transparent,
				Spacing = 10,
				Style = FindResource<Style>("StackLayoutStyleBase")
			};
			GroupedView.SetBinding(BindableLayout.ItemsSourceProperty, "MeterReplace.ParamValues");
			BindableLayout.SetItemTemplate(GroupedView, new DataTemplate(CreateParamValueItem));

			var warningsContent = new StackLayout
			{
				Padding = new Thickness(0, 0, 0, 4),
				HorizontalOptions = LayoutOptions.Center,
				Style = FindResource<Style>("RootMiddleFrameStackLayoutStyle"),
				VerticalOptions = LayoutOptions.Center
			};
			warningsContent.SetBinding(VisualElement.IsVisibleProperty, "HasOnlyWarnings");

			var warningsFrame = new Frame
			{
				Margin = new Thickness(0, 4, 0, 4),
				Padding = new Thickness(0, 0, 0, 0),
				Style = FindResource<Style>("FrameStyle"),
				Content = new StackLayout { Spacing = 0, Children = { warningsContent } }
			};
			warningsFrame.SetBinding(VisualElement.IsVisibleProperty, "HasWarnings");

			var noPossibleEntryBox = new CheckBoxCustom { HorizontalOptions = LayoutOptions.FillAndExpand };
			noPossibleEntryBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.NoPossibleEntry");
			noPossibleEntryBox.SetValue(CheckBoxCustom.TextProperty, "Невозможно ввести показания");
			noPossibleEntryBox.tapped += IsCorrect_CheckChanged;

			var meterStatusBox = new CheckBoxCustom();
			meterStatusBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.MeterStatus");
			meterStatusBox.SetValue(CheckBoxCustom.TextProperty, "ПУ неисправен");
			meterStatusBox.tapped += IsCorrect_CheckChanged;

			var sealStatusBox = new CheckBoxCustom();
			sealStatusBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.SealStatus");
			sealStatusBox.SetValue(CheckBoxCustom.TextProperty, "Нарушение пломбы");

			var accessDeniedCustomerBox = new CheckBoxCustom();
			accessDeniedCustomerBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.AccessDeniedCustomer");
			accessDeniedCustomerBox.SetValue(CheckBoxCustom.TextProperty, "Нет доступа по вине потребителя");
			accessDeniedCustomerBox.tapped += IsCorrect_CheckChanged;

			var accessDeniedObjectiveBox = new CheckBoxCustom();
			accessDeniedObjectiveBox.SetBinding(CheckBoxCustom.IsCheckedProperty, "Meter.AccessDeniedObjective");
			accessDeniedObjectiveBox.SetValue(CheckBoxCustom.TextProperty, "Нет доступа по независимым причинам");
			accessDeniedObjectiveBox.tapped += IsCorrect_CheckChanged;

			var statusFrame = new Frame
			{
				Padding = new Thickness(12, 13, 4, 13),
				Style = FindResource<Style>("FrameStyle"),
				Content = new StackLayout
				{
					Padding = FindResource<Thickness>("ApplicationInnerLayoutThicknes"),
					Spacing = 8,
					Children = { noPossibleEntryBox, meterStatusBox, sealStatusBox, accessDeniedCustomerBox, accessDeniedObjectiveBox }
				}
			};

			var commentEditor = new BorderedEditor
			{
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = "Добавить комментарий",
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			commentEditor.SetValue(BorderedEditor.BorderedProperty, false);
			commentEditor.SetBinding(Editor.TextProperty, "MeterReplace.Comment");

			var commentFrame = new Frame
			{
				Padding = new Thickness(8, 1, 1, 1),
				BorderColor = Color.FromArgb("#95989A"),
				CornerRadius = 0,
				Style = FindResource<Style>("FrameStyle"),
				Content = new StackLayout { Spacing = 0, Children = { commentEditor } }
			};

			var dismountDatePicker = new DatePicker
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			dismountDatePicker.SetBinding(DatePicker.DateProperty, "MeterReplace.DismountDate");

			var dismountTimePicker = new TimePicker
			{
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			dismountTimePicker.SetBinding(TimePicker.TimeProperty, "MeterReplace.DismountTime");

			var dateFrame = new Frame
			{
				Padding = new Thickness(8, 1, 1, 1),
				CornerRadius = 0,
				Style = FindResource<Style>("FrameStyle"),
				Content = new StackLayout
				{
					Padding = new Thickness(8, 0, 8, 0),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal,
					Spacing = 12,
					Children =
					{
						new Label
						{
							FontSize = 14,
							HorizontalOptions = LayoutOptions.Start,
							HorizontalTextAlignment = TextAlignment.Start,
							Text = "Дата демонтажа:",
							VerticalOptions = LayoutOptions.Center
						},
						dismountDatePicker,
						dismountTimePicker
					}
				}
			};

			var addPhotoLayout = new StackLayout
			{
				HeightRequest = 44,
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Children =
				{
					new Image { Opacity = 0.55, Source = ImageSource.FromFile("photo_camera_black.png") },
					new Label { FontSize = 14, Style = FindResource<Style>("HeaderStyle"), Text = "Загрузить фото" }
				}
			};
			addPhotoLayout.SetBinding(VisualElement.IsVisibleProperty, "AddPhotoVisible");
			var addPhotoTap = new TapGestureRecognizer();
			addPhotoTap.Tapped += AddPhotoButton_Clicked;
			addPhotoLayout.GestureRecognizers.Add(addPhotoTap);

			var meterImagesLayout = new StackLayout
			{
				Padding = new Thickness(0),
				Orientation = StackOrientation.Horizontal
			};
			meterImagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "MeterImages");
			meterImagesLayout.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("AddPhotoVisible", converter: FindResource<IValueConverter>("InverseBooleanConverter")));
			BindableLayout.SetItemTemplate(meterImagesLayout, new DataTemplate(CreateMeterImageItem));

			var photoFrame = new Frame
			{
				Padding = new Thickness(0),
				Style = FindResource<Style>("FrameStyle"),
				Content = new Grid
				{
					VerticalOptions = LayoutOptions.Center,
					Children = { addPhotoLayout, meterImagesLayout }
				}
			};
			photoFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "AddPhotoVisible", "False",
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent }));

			var completeButton = new Button
			{
				Padding = new Thickness(0, 1, 0, 0),
				BackgroundColor = Colors.LightGray,
				CornerRadius = 23,
				FontSize = 14,
				HeightRequest = 46,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = "Счетчик демонтирован"
			};
			completeButton.SetBinding(Button.CommandProperty, "CompleteRemovalCommand");
			completeButton.Triggers.Add(CreateDataTrigger(typeof(Button), "CanSave", "true",
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#1789CE") },
				new Setter { Property = Button.TextColorProperty, Value = Colors.White }));
			completeButton.Triggers.Add(CreateDataTrigger(typeof(Button), "IsAccepted", "false",
				new Setter { Property = Button.TextProperty, Value = "Завершить работу с прибором" }));

			var buttonLayout = new StackLayout
			{
				Padding = new Thickness(0, 16, 0, 4),
				HorizontalOptions = LayoutOptions.Fill,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.End,
				Children = { completeButton }
			};

			MeterPageContent = new ContentView
			{
				ControlTemplate = FindResource<ControlTemplate>("TotalPageTemplate"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = new StackLayout
				{
					Spacing = 6,
					Children =
					{
						HeaderFrame,
						communicationFrame,
						lastReadingsLabel,
						GroupedView,
						warningsFrame,
						statusFrame,
						commentFrame,
						dateFrame,
						photoFrame,
						buttonLayout
					}
				}
			};
			AbsoluteLayout.SetLayoutBounds(MeterPageContent, new Rect(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(MeterPageContent, AbsoluteLayoutFlags.All);

			GrayFrame = new Frame
			{
				Padding = new Thickness(0, 0, 0, 0),
				BackgroundColor = Colors.Gray,
				IsVisible = false,
				Opacity = 0.5
			};
			AbsoluteLayout.SetLayoutBounds(GrayFrame, new Rect(0, 0, 1, 0.4));
			AbsoluteLayout.SetLayoutFlags(GrayFrame, AbsoluteLayoutFlags.All);

			GalleryFrame = new PhotoGallery();
			AbsoluteLayout.SetLayoutBounds(GalleryFrame, new Rect(0, 1, 1, 0.6));
			AbsoluteLayout.SetLayoutFlags(GalleryFrame, AbsoluteLayoutFlags.All);
			GalleryFrame.ApplyClicked += SelectImagesApply_Clicked;

			var fullTitleLabel = new Label();
			fullTitleLabel.SetBinding(Label.TextProperty, "FullTitle");

			FullTitleFrame = new Border
			{
				Margin = new Thickness(17, 0, 17, 0),
				Padding = new Thickness(4, 0, 4, 0),
				BackgroundColor = FindResource<Color>("TrackItemColor"),
				IsVisible = false,
				Style = FindResource<Style>("BorderRoundStyle"),
				Shadow = new Shadow { Brush = Brush.Black, Radius = 8, Offset = new Point(1, 1) },
				Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { fullTitleLabel } }
			};
			AbsoluteLayout.SetLayoutBounds(FullTitleFrame, new Rect(0, 8, 1, 48));
			AbsoluteLayout.SetLayoutFlags(FullTitleFrame, AbsoluteLayoutFlags.WidthProportional);

			ToolTipFrame = new Border
			{
				Margin = new Thickness(17, 0, 17, 0),
				Padding = new Thickness(17, 0, 0, 0),
				BackgroundColor = Color.FromArgb("#ABD67A"),
				HeightRequest = 35,
				IsVisible = false,
				Style = FindResource<Style>("BorderRoundStyle"),
				Shadow = new Shadow { Radius = 8, Offset = new Point(2, 2) },
				Content = new StackLayout
				{
					Spacing = 0,
					VerticalOptions = LayoutOptions.Center,
					Children = { new Label { Style = FindResource<Style>("InfoTextStyle"), Text = "Данные были введены" } }
				}
			};
			AbsoluteLayout.SetLayoutBounds(ToolTipFrame, new Rect(0, 33, 1, 35));
			AbsoluteLayout.SetLayoutFlags(ToolTipFrame, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

			mainAbsLayout2 = new AbsoluteLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { MeterPageContent, GrayFrame, GalleryFrame, FullTitleFrame, ToolTipFrame }
			};

			Content = mainAbsLayout2;
		}

		private static DataTrigger CreateDataTrigger(Type targetType, string path, object value, params Setter[] setters)
		{
			var trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = value };
			foreach (var setter in setters)
				trigger.Setters.Add(setter);
			return trigger;
		}

		private static T FindResource<T>(string key)
		{
			// A missing key yields default, such as a null style or a zero Thickness.
			return Application.Current.Resources.TryGetValue(key, out var value) ? (T)value : default;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (!_contentLoaded)
			{
				// Fades in only on the first appearance; later appearances leave the opacity as it
				// is.
				MeterPageContent.FadeTo(1, 100);
				_contentLoaded = true;
			}
			
			// Runs on every appearance, so the three access and entry flags are cleared each time
			// the page is shown again.
			meterViewModel.CheckSchemeDependences();
			meterViewModel.IsAccessDeniedCustomer = false;
			meterViewModel.IsAccessDeniedObjective = false;
			meterViewModel.IsNoPossibleEntry = false;
		}

		public void IsCorrect_CheckChanged(object sender, EventArgs e)
		{
			// The custom checkbox passes its new checked state as the sender. Unchecking does
			// nothing.
			if (((bool)sender) == true)
			{
				CheckBoxCustom activeBox = null;
				if (meterViewModel.Meter.NoPossibleEntry)
				{
					activeBox = NoPossibleEntryCheckBox;
				}
				if (meterViewModel.Meter.AccessDeniedObjective)
				{
					activeBox = AccessDeniedObjectiveCheckBox;
				}
				// When several flags are set, the last matching check wins, so the meter-fault box
				// takes priority.
				if (meterViewModel.Meter.AccessDeniedCustomer)
				{
					activeBox = AccessDeniedCustomerCheckBox;
				}
				if (meterViewModel.Meter.MeterStatus)
				{
					activeBox = MeterStatusCheckBox;
				}

				CheckCheckboxes(activeBox);
			}
		}

		/// <summary>
		/// Keeps the four no-reading reasons mutually exclusive. The seal box is left out of this
		/// and may stay checked alongside any of them. A null box clears nothing.
		/// </summary>
		private void CheckCheckboxes(CheckBoxCustom activeBox)
		{
			if (activeBox == NoPossibleEntryCheckBox)
			{
				AccessDeniedObjectiveCheckBox.IsChecked = false;
				AccessDeniedCustomerCheckBox.IsChecked = false;					
				MeterStatusCheckBox.IsChecked = false;			
			}



			if (activeBox == AccessDeniedObjectiveCheckBox)
			{
				NoPossibleEntryCheckBox.IsChecked = false;
				AccessDeniedCustomerCheckBox.IsChecked = false;
				MeterStatusCheckBox.IsChecked = false;
			}



			if (activeBox == AccessDeniedCustomerCheckBox)
			{
				NoPossibleEntryCheckBox.IsChecked = false;
				AccessDeniedObjectiveCheckBox.IsChecked = false;
				MeterStatusCheckBox.IsChecked = false;
			}



			if (activeBox == MeterStatusCheckBox)
			{
				NoPossibleEntryCheckBox.IsChecked = false;
				AccessDeniedObjectiveCheckBox.IsChecked = false;
				AccessDeniedCustomerCheckBox.IsChecked = false;
			}




		}


		private async void AddPhotoButton_Clicked(object sender, EventArgs e)
		{
			await meterViewModel.AddPhotoAsync();
		}

		private void ImageButton_Pressed(object sender, EventArgs e)
		{
			// The image's AutomationId holds its index into MeterImages.
			meterViewModel.MeterImages[((Image)sender).AutomationId.AsInt()].ShowImage = false;
		}

		private async void SelectImagesApply_Clicked(object? sender, EventArgs e)
		{
			// Leaves delete mode on every image before offering another photo.
			foreach (var line in meterViewModel.MeterImages)
				line.ShowDelete = false;

			if (meterViewModel.MeterImages.Count > 0)
				await meterViewModel.AddPhotoAsync();
		}
	}
}
