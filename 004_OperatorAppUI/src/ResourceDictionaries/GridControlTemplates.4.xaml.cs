using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using OperatorApp.UI.Controls;
using OperatorApp.UI.Converters;
using OperatorApp.UI.CustomRenderers;
using OperatorApp.UI.Extensions;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace OperatorApp.UI.ResourceDictionaries;

public partial class GridControlTemplates : ResourceDictionary
{
    private sealed partial class dc
    {
        /// <summary>
        /// Builds the period filter template. Every binding goes through the templated parent's
        /// BindingContext, so that context must expose the FilterDate*, PeriodType*, date and
        /// command members named below.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var showPeriod = new StackLayout();
            var periodPicker = new BorderlessPicker();

            // The root gets its own name scope so that "ShowPeriod" and "PickerPeriodList" resolve
            // within each template instance.
            var nameScope = new NameScope();
            NameScope.SetNameScope(showPeriod, nameScope);
            ((INameScope)nameScope).RegisterName("ShowPeriod", showPeriod);
            // StyleId is filled from the registered name only when nothing has set it already.
            if (showPeriod.StyleId == null)
            {
                showPeriod.StyleId = "ShowPeriod";
            }
            ((INameScope)nameScope).RegisterName("PickerPeriodList", periodPicker);
            if (periodPicker.StyleId == null)
            {
                periodPicker.StyleId = "PickerPeriodList";
            }

            // FindResource returns null for a missing key, and unboxing null to Thickness throws.
            // This key must therefore exist in the application resources.
            showPeriod.Padding = (Thickness)FindResource("ApplicationInnerLayoutThicknes");
            showPeriod.HeightRequest = 51d;
            showPeriod.Spacing = 0d;

            // While expanded, the height goes from 51 to 71 to make room for the navigation row.
            // When collapsed, the 51 set above applies again.
            var expandedTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = TemplateBinding("BindingContext.FilterDateExpanded"),
                Value = "True"
            };
            expandedTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 71d });
            showPeriod.Triggers.Add(expandedTrigger);

            var content = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Header: caption and period type selector
            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 12d,
                VerticalOptions = LayoutOptions.Start
            };

            var captionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)FindResource("SectionLabelStyle"),
                Text = "Отображаемый период",
                VerticalOptions = LayoutOptions.Center
            };
            // Tapping the caption and tapping the collapsed summary both run the same expand
            // command.
            captionLabel.GestureRecognizers.Add(TapCommand("BindingContext.FilterDateExpandCommand"));
            header.Children.Add(captionLabel);

            periodPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The period type selector appears only in the expanded state. The collapsed summary
            // uses the inverse of the same flag, so exactly one of them shows.
            periodPicker.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.FilterDateExpanded"));
            periodPicker.SetBinding(Picker.ItemsSourceProperty, TemplateBinding("BindingContext.PeriodTypeList"));
            // The selected index drives which date selector is visible below: 0 for the day
            // picker, 1 for month-year and 2 for accounting period.
            periodPicker.SetBinding(Picker.SelectedIndexProperty, TemplateBinding("BindingContext.PeriodTypeIndex"));
            periodPicker.Style = (Style)FindResource("SectionPickerStyle");
            periodPicker.TextColor = new Color(0.3647059f, 0.5529412f, 1f, 1f);
            periodPicker.VerticalOptions = LayoutOptions.Center;
            header.Children.Add(periodPicker);

            content.Children.Add(header);

            // Collapsed view: "from ... to ..." summary
            var summary = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // InverseBooleanConverter must be present in the resources. With a null converter, the
            // summary would show while expanded instead of hiding.
            summary.SetBinding(VisualElement.IsVisibleProperty,
                TemplateBinding("BindingContext.FilterDateExpanded", (IValueConverter)FindResource("InverseBooleanConverter")));
            summary.GestureRecognizers.Add(TapCommand("BindingContext.FilterDateExpandCommand"));

            summary.Children.Add(new Label
            {
                Style = (Style)FindResource("InfoLabelStyle"),
                Text = "с"
            });

            var beginDateLabel = new Label
            {
                Style = (Style)FindResource("InfoLabelStyle")
            };
            // Renders as a day-first date, for example 05.03.2024. The end label below reads
            // TimeEnd, not an EndDate.
            beginDateLabel.SetBinding(Label.TextProperty, TemplateBinding("BindingContext.BeginDate", stringFormat: "{0:dd.MM.yyyy}"));
            beginDateLabel.TextColor = Colors.Black;
            summary.Children.Add(beginDateLabel);

            summary.Children.Add(new Label
            {
                Style = (Style)FindResource("InfoLabelStyle"),
                Text = "по"
            });

            var endDateLabel = new Label
            {
                Style = (Style)FindResource("InfoLabelStyle")
            };
            endDateLabel.SetBinding(Label.TextProperty, TemplateBinding("BindingContext.TimeEnd", stringFormat: "{0:dd.MM.yyyy}"));
            endDateLabel.TextColor = Colors.Black;
            summary.Children.Add(endDateLabel);

            content.Children.Add(summary);

            // Expanded view: period navigation
            var navigationHost = new StackLayout
            {
                Padding = new Thickness(0d, 18d, 0d, 0d)
            };
            // This stays hidden while collapsed, so the arrows and date selectors can only be used
            // after expanding.
            navigationHost.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.FilterDateExpanded"));

            var navigation = new StackLayout
            {
                BackgroundColor = Colors.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var backArrow = new Image
            {
                Opacity = 0.54,
                Source = ImageSource.FromFile("arrow.png"),
                VerticalOptions = LayoutOptions.Center
            };
            backArrow.GestureRecognizers.Add(TapCommand("BindingContext.DateMoveBackCommand"));
            navigation.Children.Add(backArrow);

            var selectors = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 210d
            };

            var datePicker = new BorderlessDatePicker();
            // The day picker and the month-year picker both write BeginDate. Whichever one is
            // visible sets the start of the range.
            datePicker.SetBinding(DatePicker.DateProperty, TemplateBinding("BindingContext.BeginDate"));
            datePicker.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // Starts hidden. Only the trigger for index "0" shows it, so any index outside 0 to 2
            // leaves all three selectors hidden.
            datePicker.IsVisible = false;
            datePicker.Style = (Style)FindResource("DatePickerHeaderStyle");
            datePicker.VerticalOptions = LayoutOptions.Center;
            datePicker.Triggers.Add(ShowWhenPeriodType(typeof(BorderlessDatePicker), "0"));
            selectors.Children.Add(datePicker);

            var monthYearPicker = new MonthYearPickerView();
            monthYearPicker.SetValue(VisualElement.BackgroundColorProperty, Colors.Transparent);
            monthYearPicker.SetBinding(MonthYearPickerView.DateProperty, TemplateBinding("BindingContext.BeginDate"));
            monthYearPicker.SetValue(MonthYearPickerView.FontSizeProperty, 16d);
            monthYearPicker.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            monthYearPicker.SetValue(VisualElement.IsVisibleProperty, false);
            // Only the month-year picker is bounded by MinDate and MaxDate. The day picker has no
            // such limits here.
            monthYearPicker.SetBinding(MonthYearPickerView.MaxDateProperty, TemplateBinding("BindingContext.MaxDate"));
            monthYearPicker.SetBinding(MonthYearPickerView.MinDateProperty, TemplateBinding("BindingContext.MinDate"));
            monthYearPicker.SetValue(MonthYearPickerView.TextColorProperty, Colors.Black);
            monthYearPicker.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            monthYearPicker.Triggers.Add(ShowWhenPeriodType(typeof(MonthYearPickerView), "1"));
            selectors.Children.Add(monthYearPicker);

            var accountingPeriodPicker = new BorderlessPicker();
            accountingPeriodPicker.HorizontalOptions = LayoutOptions.CenterAndExpand;
            accountingPeriodPicker.IsVisible = false;
            // Each item in DateAccountingPeriod is shown through its Item property. This selector
            // works by index (SelectedDateTimeIndex), not by date.
            accountingPeriodPicker.ItemDisplayBinding = new Binding("Item");
            accountingPeriodPicker.SetBinding(Picker.ItemsSourceProperty, TemplateBinding("BindingContext.DateAccountingPeriod"));
            accountingPeriodPicker.SetBinding(Picker.SelectedIndexProperty, TemplateBinding("BindingContext.SelectedDateTimeIndex"));
            accountingPeriodPicker.VerticalOptions = LayoutOptions.Center;
            accountingPeriodPicker.Triggers.Add(ShowWhenPeriodType(typeof(BorderlessPicker), "2"));
            selectors.Children.Add(accountingPeriodPicker);

            navigation.Children.Add(selectors);

            var forwardArrow = new Image
            {
                Opacity = 0.54,
                Rotation = 180d,
                Source = ImageSource.FromFile("arrow.png"),
                VerticalOptions = LayoutOptions.Center
            };
            forwardArrow.GestureRecognizers.Add(TapCommand("BindingContext.DateMoveForwardCommand"));
            navigation.Children.Add(forwardArrow);

            navigationHost.Children.Add(navigation);
            content.Children.Add(navigationHost);
            showPeriod.Children.Add(content);

            return showPeriod;
        }

        /// <summary>
        /// Returns null when there is no current application or the key is absent. Callers cast the
        /// result directly.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value)
                ? value
                : null;
        }

        private static BindingBase TemplateBinding(string path, IValueConverter converter = null, string stringFormat = null)
        {
            // The binding's source is the TemplatedParent, so paths start at that parent, as in
            // "BindingContext.X". The default mode leaves the direction to each target property,
            // which lets the pickers write their selections back.
            return new Binding(path, BindingMode.Default, converter, null, stringFormat, RelativeBindingSource.TemplatedParent);
        }

        private static TapGestureRecognizer TapCommand(string path)
        {
            // A single tap is enough. The command comes from the templated parent's context, so if
            // that context has no such command the tap does nothing.
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, TemplateBinding(path));
            return tap;
        }

        /// <summary>
        /// Makes the target visible only while PeriodTypeIndex equals the given value. Targets must
        /// start with IsVisible set to false, because the trigger only ever sets it to true.
        /// </summary>
        private static DataTrigger ShowWhenPeriodType(Type targetType, string periodTypeIndex)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = TemplateBinding("BindingContext.PeriodTypeIndex"),
                Value = periodTypeIndex
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            return trigger;
        }
    }
}
