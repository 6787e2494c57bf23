namespace OperatorApp.UI.Views
{
    public partial class TrackMeterPage : global::OperatorApp.UI.Views.BaseContentPage
    {
        /// <summary>
        /// Builds one parameter row. Every binding resolves against the inherited BindingContext,
        /// which must expose ParamName, ManyUnits, UnitsList, UnitSelectedIndex, Unit and Values.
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
            // Spans columns 0 and 1, so the name gets 0.67 of the width and the unit gets the last
            // 0.33. The star weights 0.33, 0.34 and 0.33 add up to 1.
            global::Microsoft.Maui.Controls.Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.Margin = new global::Microsoft.Maui.Thickness(20D, 0D, 0D, 0D);
            nameLabel.Style = (global::Microsoft.Maui.Controls.Style)FindResource("HeaderStyle16");
            nameLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("ParamName"));
            // A value set directly on the label takes precedence over the color from
            // HeaderStyle16.
            nameLabel.TextColor = global::Microsoft.Maui.Graphics.Colors.Black;
            nameLabel.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
            headerGrid.Children.Add(nameLabel);

            global::Microsoft.Maui.Controls.Border unitBorder = new global::Microsoft.Maui.Controls.Border();
            global::Microsoft.Maui.Controls.Grid.SetColumn(unitBorder, 2);
            unitBorder.Padding = new global::Microsoft.Maui.Thickness(0D);
            unitBorder.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
            unitBorder.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("ManyUnits"));
            unitBorder.Stroke = global::Microsoft.Maui.Controls.Brush.Gray;
            unitBorder.StrokeThickness = 1D;

            global::Microsoft.Maui.Controls.Picker unitPicker = new global::Microsoft.Maui.Controls.Picker();
            unitPicker.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
            unitPicker.HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center;
            unitPicker.ItemDisplayBinding = new global::Microsoft.Maui.Controls.Binding("ShortName");
            unitPicker.SetBinding(global::Microsoft.Maui.Controls.Picker.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("UnitsList"));
            // The selected index is a position in UnitsList, so the list is bound first.
            unitPicker.SetBinding(global::Microsoft.Maui.Controls.Picker.SelectedIndexProperty, new global::Microsoft.Maui.Controls.Binding("UnitSelectedIndex"));
            unitPicker.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
            unitPicker.WidthRequest = 90D;
            unitBorder.Content = unitPicker;
            headerGrid.Children.Add(unitBorder);

            global::Microsoft.Maui.Controls.Label unitLabel = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Grid.SetColumn(unitLabel, 2);
            unitLabel.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.CenterAndExpand;
            // This label shares column 2 with the bordered picker, and its visibility is the
            // inverse of ManyUnits, so exactly one of the two shows: a picker when several units
            // are allowed, plain text otherwise.
            unitLabel.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, new global::Microsoft.Maui.Controls.Binding("ManyUnits", converter: (global::Microsoft.Maui.Controls.IValueConverter)FindResource("InverseBooleanConverter")));
            unitLabel.Style = (global::Microsoft.Maui.Controls.Style)FindResource("HeaderStyle16");
            // Uses the same ShortName that the picker displays for each unit.
            unitLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("Unit.ShortName"));
            unitLabel.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
            headerGrid.Children.Add(unitLabel);

            rootLayout.Children.Add(headerGrid);

            global::Microsoft.Maui.Controls.StackLayout valuesLayout = new global::Microsoft.Maui.Controls.StackLayout();
            valuesLayout.SetBinding(global::Microsoft.Maui.Controls.BindableLayout.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("Values"));
            valuesLayout.Spacing = 4D;
            // Each item in Values gets its own view from CreateTrackValueView.
            global::Microsoft.Maui.Controls.BindableLayout.SetItemTemplate(valuesLayout, new global::Microsoft.Maui.Controls.DataTemplate(CreateTrackValueView));
            rootLayout.Children.Add(valuesLayout);

            return rootLayout;
        }

        /// <summary>
        /// Looks in the page's own resources first, so a page key hides an application key of the
        /// same name. Returns null when neither holds the key.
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
    }
}
