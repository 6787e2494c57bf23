using Microsoft.Extensions.Logging;
using OperatorApp.UI.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace OperatorApp.UI.Views
{
    public partial class MeterRemovalPage : BaseContentPage
    {
        /// <summary>
        /// Builds one row per item with the name on the left and the value on the right, both bound
        /// to the item's properties.
        /// </summary>
        private DataTemplate CreatePropertyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Star widths split what remains after padding and spacing; a 360-wide row leaves
                // 348, giving 156.6 to the name and 191.4 to the value.
                var grid = new Grid
                {
                    Padding = new Thickness(0, 4, 4, 2),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(new GridLength(0.45, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(0.55, GridUnitType.Star))
                    },
                    ColumnSpacing = 8
                };

                var nameLabel = new Label();
                // A missing converter resource becomes null here, so the raw IsOneCell value would
                // bind directly.
                nameLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsOneCell", converter: FindResource("InverseBooleanConverter") as IValueConverter));
                nameLabel.LineBreakMode = LineBreakMode.WordWrap;
                nameLabel.MaxLines = 4;
                nameLabel.Style = FindResource("SubHeaderStyle") as Style;
                nameLabel.SetBinding(Label.TextProperty,
                    new Binding("PropertyName", converter: FindResource("FirstUpperCaseConverter") as IValueConverter));
                nameLabel.VerticalOptions = LayoutOptions.Fill;
                nameLabel.VerticalTextAlignment = TextAlignment.Start;
                grid.Children.Add(nameLabel);

                var valueLabel = new Label();
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetDynamicResource(Label.FontFamilyProperty, "RobotoRegularFontFamily");
                valueLabel.LineBreakMode = LineBreakMode.WordWrap;
                valueLabel.MaxLines = 4;
                valueLabel.Style = FindResource("SubHeaderStyle") as Style;
                valueLabel.SetBinding(Label.TextProperty, new Binding("PropertyValue"));
                // Values set directly on the label take precedence over the style assigned above.
                valueLabel.TextTransform = TextTransform.None;
                valueLabel.VerticalOptions = LayoutOptions.Fill;
                valueLabel.VerticalTextAlignment = TextAlignment.Start;

                var telNumberTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsTelNumber"),
                    Value = "True"
                };
                telNumberTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#5D8DFF") });
                telNumberTrigger.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
                valueLabel.Triggers.Add(telNumberTrigger);

                var tapGesture = new TapGestureRecognizer();
                // The command is resolved from each item, and the tap is attached to every value
                // label.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CallTelNumberCommand"));
                valueLabel.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(valueLabel);

                return grid;
            });
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources; null when neither has the
            // key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
