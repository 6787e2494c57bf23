using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace OperatorApp.UI.ResourceDictionaries;

public partial class GridControlTemplates : ResourceDictionary
{
    private sealed partial class cy
    {
        /// <summary>
        /// Builds one cell per call, so every row gets its own label, line and bindings; the cell's
        /// data context is read through the templated parent, not from the cell's own
        /// BindingContext.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var resources = Application.Current.Resources;

            var grid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            var detailLabelPopup = new Label
            {
                StyleId = "DetailLabelPopup",
                FontSize = 13d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)resources["HeaderStyle"]
            };

            // The name scope lets "DetailLabelPopup" be found by name within this cell, and each
            // cell gets its own scope, so repeated cells never clash over the name.
            var nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(grid, nameScope);
            ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("DetailLabelPopup", detailLabelPopup);

            var tapGesture = new TapGestureRecognizer();
            // The tap command comes from the templated parent's context, so the whole grid area,
            // not just the label text, opens the detail.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ShowDetail1Command", source: RelativeBindingSource.TemplatedParent));
            grid.GestureRecognizers.Add(tapGesture);

            detailLabelPopup.SetBinding(Label.TextProperty,
                new Binding("BindingContext.ConsumptionDet",
                    converter: (IValueConverter)resources["FloatValueToStringPrecConverter"],
                    source: RelativeBindingSource.TemplatedParent));

            var hasValueTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("BindingContext.ConsumptionDet",
                    converter: (IValueConverter)resources["NullVisibilityConverter"],
                    source: RelativeBindingSource.TemplatedParent),
                Value = "True"
            };
            hasValueTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = Color.FromArgb("#396EEE")
            });
            detailLabelPopup.Triggers.Add(hasValueTrigger);

            grid.Children.Add(detailLabelPopup);

            var underline = new Line
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)resources["LineUnderValue"],
                TranslationY = 8d
            };
            underline.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.ConsumptionDet",
                    converter: (IValueConverter)resources["NullVisibilityConverter"],
                    source: RelativeBindingSource.TemplatedParent));
            // Tracks the label's rendered width so the underline spans exactly the formatted text.
            underline.SetBinding(VisualElement.WidthRequestProperty,
                new Binding("Width", source: detailLabelPopup));

            grid.Children.Add(underline);

            return grid;
        }
    }
}
