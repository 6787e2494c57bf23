using System.Collections.Generic;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using OperatorApp.UI.Converters;
using OperatorApp.UI.Extensions;

namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TrackTaskPage : BaseContentPage
{
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(MetersListView))]
    private void InitializeComponent()
    {
        var nameScope = NameScope.GetNameScope(this) as NameScope ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);

        var metersListView = new StackLayout();
        ((INameScope)nameScope).RegisterName("MetersListView", metersListView);
        if (metersListView.StyleId is null)
            metersListView.StyleId = "MetersListView";
        MetersListView = metersListView;

        Resources = new ResourceDictionary
        {
            { "MeterListConverter", new MeterListConverter() },
            { "MeterList2Converter", new MeterList2Converter() },
            { "MeterList3Converter", new MeterList3Converter() },
            { "E2C_SearchBarTextChanged", new SearchBarTextChangedEventToCommandConverter() },
            { "MathExpressionConverter", new MathExpressionConverter() },
            { "IsStringNotNullOrWhiteSpaceConverter", new IsStringNotNullOrWhiteSpaceConverter() },
            { "ComparingValue", 0 }
        };

        Shell.SetTitleView(this, new ContentView
        {
            ControlTemplate = (ControlTemplate)GetResource("TitleViewTemplate")
        });

        var rootLayout = new StackLayout();
        var contentLayout = new StackLayout
        {
            Padding = (Thickness)GetResource("ApplicationRootLayoutThicknes"),
            Spacing = 10d
        };

        // Refresh time header
        var refreshedFrame = new Frame
        {
            Padding = new Thickness(17d, 0d, 0d, 0d),
            HeightRequest = 33d,
            MinimumHeightRequest = 33d,
            Style = (Style)GetResource("FrameStyle")
        };
        var refreshedLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 8d,
            VerticalOptions = LayoutOptions.Center
        };
        refreshedLayout.Children.Add(new Label
        {
            Style = (Style)GetResource("HeaderStyle16Regular"),
            Text = Translate("Refreshed"),
            VerticalOptions = LayoutOptions.End
        });
        var refreshedTimeLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            Opacity = 1d,
            Style = (Style)GetResource("HeaderStyleRegular"),
            VerticalOptions = LayoutOptions.End
        };
        refreshedTimeLabel.SetBinding(Label.TextProperty, new Binding("SynchronizedTime", stringFormat: "{0:HH:mm}"));
        refreshedLayout.Children.Add(refreshedTimeLabel);
        var refreshedDateLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            Opacity = 0.6,
            Style = (Style)GetResource("HeaderStyleRegular"),
            VerticalOptions = LayoutOptions.End
        };
        refreshedDateLabel.SetBinding(Label.TextProperty, new Binding("SynchronizedTime", stringFormat: "{0:dd.MM.yyyy}"));
        refreshedLayout.Children.Add(refreshedDateLabel);
        refreshedFrame.Content = refreshedLayout;
        contentLayout.Children.Add(refreshedFrame);

        // Task counters
        var countersFrame = new Frame
        {
            Padding = new Thickness(17d, 0d, 0d, 0d),
            HeightRequest = 56d,
            Style = (Style)GetResource("FrameStyle")
        };
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.33, GridUnitType.Star))
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 0d,
            VerticalOptions = LayoutOptions.Center
        };

        grid.Children.Add(new Label
        {
            Opacity = 0.6,
            Style = (Style)GetResource("InfoTextStyle"),
            Text = Translate("Passed")
        });

        var passedLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0d
        };
        Grid.SetRow(passedLayout, 1);
        var passedCountLabel = new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular")
        };
        passedCountLabel.SetBinding(Label.TextProperty, new Binding("CurrentTask.PassedCount"));
        passedLayout.Children.Add(passedCountLabel);
        passedLayout.Children.Add(new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular"),
            Text = "/"
        });
        var passedTotalLabel = new Label
        {
            Opacity = 0.6,
            Style = (Style)GetResource("HeaderStyleRegular")
        };
        passedTotalLabel.SetBinding(Label.TextProperty, new Binding("CurrentTask.MetersCount"));
        passedLayout.Children.Add(passedTotalLabel);
        passedLayout.Children.Add(new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular"),
            Text = " ПУ"
        });
        grid.Children.Add(passedLayout);

        var collectLabel = new Label
        {
            Opacity = 0.6,
            Style = (Style)GetResource("InfoTextStyle"),
            Text = Translate("Collect")
        };
        Grid.SetColumn(collectLabel, 1);
        grid.Children.Add(collectLabel);

        var collectLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0d
        };
        Grid.SetRow(collectLayout, 1);
        Grid.SetColumn(collectLayout, 1);
        var completedCountLabel = new Label
        {
            Opacity = 1d,
            Style = (Style)GetResource("HeaderStyleRegular"),
            TextColor = Colors.Black
        };
        completedCountLabel.SetBinding(Label.TextProperty, new Binding("CurrentTask.CompletedCount"));
        collectLayout.Children.Add(completedCountLabel);
        collectLayout.Children.Add(new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular"),
            Text = "/"
        });
        var collectTotalLabel = new Label
        {
            Opacity = 0.6,
            Style = (Style)GetResource("HeaderStyleRegular")
        };
        collectTotalLabel.SetBinding(Label.TextProperty, new Binding("CurrentTask.MetersCount"));
        collectLayout.Children.Add(collectTotalLabel);
        collectLayout.Children.Add(new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular"),
            Text = " ПУ"
        });
        grid.Children.Add(collectLayout);

        var notCollectLabel = new Label
        {
            Opacity = 0.6,
            Style = (Style)GetResource("InfoTextStyle"),
            Text = Translate("NotCollect")
        };
        Grid.SetColumn(notCollectLabel, 2);
        grid.Children.Add(notCollectLabel);

        var notCollectLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Spacing = 0d
        };
        Grid.SetRow(notCollectLayout, 1);
        Grid.SetColumn(notCollectLayout, 2);
        var notPassedLabel = new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular"),
            TextColor = Colors.Red
        };
        notPassedLabel.SetBinding(Label.TextProperty, new Binding("NotPassed"));
        notCollectLayout.Children.Add(notPassedLabel);
        notCollectLayout.Children.Add(new Label
        {
            Opacity = 1d,
            Style = (Style)GetResource("HeaderStyleRegular"),
            Text = "/"
        });
        var notCollectTotalLabel = new Label
        {
            Opacity = 0.6,
            Style = (Style)GetResource("HeaderStyleRegular")
        };
        notCollectTotalLabel.SetBinding(Label.TextProperty, new Binding("CurrentTask.MetersCount"));
        notCollectLayout.Children.Add(notCollectTotalLabel);
        notCollectLayout.Children.Add(new Label
        {
            Style = (Style)GetResource("HeaderStyleRegular"),
            Text = " ПУ"
        });
        grid.Children.Add(notCollectLayout);

        countersFrame.Content = grid;
        contentLayout.Children.Add(countersFrame);

        // Meters list
        var metersScrollView = new ScrollView
        {
            VerticalOptions = LayoutOptions.Fill
        };
        metersListView.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("TreeObjects"));
        BindableLayout.SetItemTemplate(metersListView, new DataTemplate(LoadMeterItemTemplate));
        metersScrollView.Content = metersListView;
        contentLayout.Children.Add(metersScrollView);

        // Error message
        var errorLabel = new Label
        {
            IsVisible = false,
            Style = (Style)GetResource("ErrorLabelStyle"),
            Text = ""
        };
        var emptyMetersTrigger = new DataTrigger(typeof(Label))
        {
            Binding = new Binding("HasMetersNull"),
            Value = "True"
        };
        emptyMetersTrigger.Setters.Add(new Setter
        {
            Property = Label.TextProperty,
            Value = Translate("EmptyMetersListError")
        });
        emptyMetersTrigger.Setters.Add(new Setter
        {
            Property = VisualElement.IsVisibleProperty,
            Value = true
        });
        errorLabel.Triggers.Add(emptyMetersTrigger);
        contentLayout.Children.Add(errorLabel);

        rootLayout.Children.Add(contentLayout);
        Content = rootLayout;
    }

    /// <summary>
    /// Looks in the page's own Resources first, then the application's; a key found in neither
    /// throws, so a missing style or template fails page construction rather than yielding null.
    /// </summary>
    private object GetResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }

    private static string Translate(string key)
    {
        // Markup extension invoked directly with a null service provider.
        return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
    }
}
