using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace OperatorApp.UI.Views;

public partial class MeterRemovalPage : BaseContentPage
{
    private sealed partial class kf
    {
        /// <summary>
        /// Builds one fresh block per item: the parameter name as a header, with its values stacked
        /// below. Bindings resolve against the item set as BindingContext.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var container = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 8),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            var column = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            var nameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Colors.Black,
                VerticalOptions = LayoutOptions.Start
            };
            // FontSize and TextColor set directly above take precedence over the same setters in
            // this style.
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "HeaderStyle16");
            nameLabel.SetBinding(Label.TextProperty, "ParamName");
            column.Children.Add(nameLabel);

            var valuesLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 4,
                VerticalOptions = LayoutOptions.Start
            };
            valuesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Values");

            var valueTemplate = new DataTemplate();
            var valueTemplateLoader = new kg();
            // Enclosing objects come first, innermost first, then this loader's own chain from
            // index 4. For example, 2 parents give 6 entries. The nested loader relies on this
            // order.
            var valueParents = new object[parentValues.Length + 4];
            Array.Copy(parentValues, 0, valueParents, 4, parentValues.Length);
            valueParents[0] = valueTemplate;
            valueParents[1] = valuesLayout;
            valueParents[2] = column;
            valueParents[3] = container;
            valueTemplateLoader.parentValues = valueParents;
            valueTemplateLoader.root = root;
            // Called once per entry in Values, so each value gets its own view.
            valueTemplate.LoadTemplate = valueTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(valuesLayout, valueTemplate);

            column.Children.Add(valuesLayout);
            container.Children.Add(column);
            return container;
        }
    }
}
