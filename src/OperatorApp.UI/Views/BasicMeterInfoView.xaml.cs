using Microsoft.Maui.Controls.Internals;
using OperatorApp.UI.Converters;
using OperatorApp.UI.ResourceDictionaries;

namespace OperatorApp.UI.Views;

public partial class BasicMeterInfoView : ContentView
{
	[System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private void InitializeComponent()
	{
		NameScope.SetNameScope(this, NameScope.GetNameScope(this) ?? new NameScope());

		var themeResources = new ResourceDictionary();
		themeResources.MergedDictionaries.Add(new ThemeResourceDictionary());
		Resources.Add(themeResources);

		var content = new StackLayout
		{
			Style = (Style)FindResource("StackLayoutStyleBase")
		};

		var header = new StackLayout
		{
			Padding = new Thickness(4, 2, 0, 6),
			BackgroundColor = (Color)FindResource("ApplicationBasicMeterInfoColor"),
			HorizontalOptions = LayoutOptions.Fill,
			Orientation = StackOrientation.Horizontal,
			Spacing = 0
		};
		header.Triggers.Add(new DataTrigger(typeof(StackLayout))
		{
			Binding = new Binding("IsSupplyPoint"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ApplicationBasicMeterSupplyInfoColor") }
			}
		});
		header.Triggers.Add(new DataTrigger(typeof(StackLayout))
		{
			Binding = new Binding("Selectable"),
			Value = "True",
			Setters =
			{
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(2, 4, 0, 0) }
			}
		});
		header.Triggers.Add(new DataTrigger(typeof(StackLayout))
		{
			Binding = new Binding("ShowButtonExpandMeters"),
			Value = "True",
			Setters =
			{
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(12, 4, 0, 0) }
			}
		});

		var selector = new StackLayout
		{
			Padding = new Thickness(0),
			HorizontalOptions = LayoutOptions.Start,
			MinimumWidthRequest = 36,
			VerticalOptions = LayoutOptions.Center,
			WidthRequest = 36
		};
		selector.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selectable"));

		var radio = new RadioButton
		{
			GroupName = "meter",
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Center
		};
		radio.SetBinding(RadioButton.IsCheckedProperty, new Binding("IsSelected"));
		radio.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selectable"));
		radio.SetBinding(RadioButton.ValueProperty, new Binding("Id"));
		selector.Children.Add(radio);
		header.Children.Add(selector);

		var card = new StackLayout
		{
			Padding = (Thickness)FindResource("AccountingBasicFrameThickness"),
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Spacing = 0,
			VerticalOptions = LayoutOptions.Start
		};
		card.Triggers.Add(new DataTrigger(typeof(StackLayout))
		{
			Binding = new Binding("IsSupplyPoint"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ApplicationBasicMeterSupplyInfoColor") }
			}
		});
		card.Triggers.Add(new DataTrigger(typeof(StackLayout))
		{
			Binding = new Binding("Selectable"),
			Value = "True",
			Setters =
			{
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(2, 2, 0, 2) }
			}
		});
		var cardTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		cardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Command"));
		card.GestureRecognizers.Add(cardTap);

		var cardRow = new StackLayout
		{
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Orientation = StackOrientation.Horizontal,
			VerticalOptions = LayoutOptions.Center
		};

		var names = new StackLayout { Spacing = 0 };

		var nameLabel = new Label
		{
			AutomationId = "MeterNameLabel",
			HorizontalOptions = LayoutOptions.StartAndExpand,
			LineBreakMode = LineBreakMode.WordWrap,
			MaxLines = 2,
			Style = (Style)FindResource("HeaderStyle"),
			TextColor = (Color)FindResource("ApplicationBasicMeterInfoTextColor"),
			VerticalOptions = LayoutOptions.Center
		};
		nameLabel.SetDynamicResource(Label.FontFamilyProperty, "RobotoRegularFontFamily");
		nameLabel.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)FindResource("MeterMainNameConverter")));
		names.Children.Add(nameLabel);

		var secondaryNameLabel = new Label
		{
			Style = (Style)FindResource("SecondaryHeaderStyle"),
			TextColor = (Color)FindResource("ApplicationBasicMeterInfoTextColor")
		};
		secondaryNameLabel.SetDynamicResource(Label.FontFamilyProperty, "RobotoRegularFontFamily");
		secondaryNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BelongSupplyPoint", converter: (IValueConverter)FindResource("InverseBooleanConverter")));
		secondaryNameLabel.SetDynamicResource(VisualElement.OpacityProperty, "OrangeCategoryTextOpacity");
		secondaryNameLabel.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)FindResource("MeterSecNameConverter")));
		names.Children.Add(secondaryNameLabel);
		cardRow.Children.Add(names);

		var status = new StackLayout
		{
			Padding = new Thickness(0, 0, 13, 0),
			HorizontalOptions = LayoutOptions.EndAndExpand,
			WidthRequest = 50
		};
		var statusTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		statusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("StatusExpandCommand"));
		status.GestureRecognizers.Add(statusTap);

		var statusImage = new Image
		{
			HorizontalOptions = LayoutOptions.EndAndExpand,
			IsVisible = true,
			Source = ImageSource.FromFile("ic_status_alarm.png"),
			VerticalOptions = LayoutOptions.Center
		};
		statusImage.Triggers.Add(new DataTrigger(typeof(Image))
		{
			Binding = new Binding("IsGoodAggregationStatus"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.IsVisibleProperty, Value = true },
				new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("ic_status_ok.png") }
			}
		});
		statusImage.Triggers.Add(new DataTrigger(typeof(Image))
		{
			Binding = new Binding("IsGoodAggregationStatus"),
			Value = "False",
			Setters =
			{
				new Setter { Property = VisualElement.IsVisibleProperty, Value = true },
				new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("ic_status_alarm.png") }
			}
		});
		statusImage.Triggers.Add(new DataTrigger(typeof(Image))
		{
			Binding = new Binding("ExpandedMeterPoints"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.OpacityProperty, Value = 0.7d }
			}
		});
		status.Children.Add(statusImage);
		cardRow.Children.Add(status);
		card.Children.Add(cardRow);

		var expandButton = new StackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Orientation = StackOrientation.Horizontal,
			Spacing = 0,
			TranslationY = 2,
			VerticalOptions = LayoutOptions.End
		};
		expandButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowButtonExpandMeters"));
		expandButton.Triggers.Add(new DataTrigger(typeof(StackLayout))
		{
			Binding = new Binding("ShowButtonExpandMeters"),
			Value = "False",
			Setters =
			{
				new Setter { Property = Grid.RowProperty, Value = 0 }
			}
		});
		var expandTap = new TapGestureRecognizer();
		expandTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CommandShowMeterPoints"));
		expandButton.GestureRecognizers.Add(expandTap);

		var expandLabel = new Label
		{
			BackgroundColor = Colors.Transparent,
			FontSize = 11,
			Text = "\u041fc\u043c\u043e\u0442\u0440\u0435\u0442\u044c \u0442\u043e\u0447\u043a\u0438 \u0443\u0447\u0435\u0442\u0430",
			TextColor = Colors.White,
			VerticalOptions = LayoutOptions.Center
		};
		expandLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding("ExpandedMeterPoints"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.OpacityProperty, Value = 0.67d },
				new Setter { Property = Label.TextProperty, Value = "\u0421\u043a\u0440\u044b\u0442\u044c" }
			}
		});
		expandButton.Children.Add(expandLabel);

		var expandArrow = new Image
		{
			HorizontalOptions = LayoutOptions.End,
			Source = ImageSource.FromFile("arrow_white.png"),
			TranslationX = -1,
			VerticalOptions = LayoutOptions.Center
		};
		expandArrow.Triggers.Add(new DataTrigger(typeof(Image))
		{
			Binding = new Binding("ExpandedMeterPoints"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.OpacityProperty, Value = 0.67d },
				new Setter { Property = VisualElement.RotationProperty, Value = 180d },
				new Setter { Property = VisualElement.AnchorYProperty, Value = 0.55d }
			}
		});
		expandButton.Children.Add(expandArrow);
		card.Children.Add(expandButton);
		header.Children.Add(card);
		content.Children.Add(header);

		var details = new StackLayout
		{
			Padding = (Thickness)FindResource("ApplicationFramePadding")
		};
		details.SetBinding(VisualElement.IsVisibleProperty, new Binding("Expanded"));
		details.Style = (Style)FindResource("StackLayoutStyleBase");

		var statusList = new StackLayout
		{
			Padding = (Thickness)FindResource("ApplicationRootLayoutThicknes"),
			Spacing = 8
		};
		statusList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MeterStatusProperties"));
		CompressedLayout.SetIsHeadless(statusList, true);
		details.Children.Add(statusList);

		var hints = new StackLayout { Spacing = 0 };
		hints.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasHints"));

		var hintSeparator = new BoxView
		{
			HeightRequest = 1,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Opacity = 0.25,
			Color = Colors.Black
		};
		hints.Children.Add(hintSeparator);

		var hintList = new StackLayout
		{
			Padding = (Thickness)FindResource("ApplicationRootLayoutThicknes"),
			Spacing = 8
		};
		hintList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MeterStatusProperties"));
		CompressedLayout.SetIsHeadless(hintList, true);
		hints.Children.Add(hintList);
		details.Children.Add(hints);

		var separator = new BoxView
		{
			HeightRequest = 1,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			IsVisible = false,
			Opacity = 0.25,
			Color = Colors.Black
		};
		details.Children.Add(separator);

		var groupList = new StackLayout
		{
			Padding = (Thickness)FindResource("ApplicationRootLayoutThicknes"),
			Spacing = 36
		};
		groupList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Groups"));
		groupList.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowAllMeterInfo"));
		details.Children.Add(groupList);
		content.Children.Add(details);

		Content = content;
	}

	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
		{
			return value;
		}
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}
		throw new KeyNotFoundException($"StaticResource not found for key {key}");
	}
}
