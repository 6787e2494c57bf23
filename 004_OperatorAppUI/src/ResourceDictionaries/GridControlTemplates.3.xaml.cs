using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using OperatorApp.UI.Extensions;

namespace OperatorApp.UI.ResourceDictionaries {
    public partial class GridControlTemplates : ResourceDictionary {

        private sealed partial class cz {

            internal object LoadDataTemplate() {
                var root = new Grid();
                var detailsGrid = new Grid();
                var detailsResources = new ResourceDictionary();
                detailsGrid.Resources = detailsResources;

                // The style is added to detailsResources before any label is created, because
                // CreateHeaderLabel looks up "LabelDetailStyle" in that dictionary and would throw
                // if the style were missing.
                var labelDetailStyle = new Style(typeof(Label)) {
                    BasedOn = (Style)FindResource(detailsResources, "ValueLayoutStyle")
                };
                labelDetailStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("RobotoLightFontFamily") });
                labelDetailStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("SubHeaderLabelFontSize") });
                labelDetailStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
                labelDetailStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
                labelDetailStyle.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 2 });
                labelDetailStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
                detailsResources.Add("LabelDetailStyle", labelDetailStyle);

                // FindResource is given detailsResources here, but this key is not stored there,
                // so the value comes from the parent or application resources.
                detailsGrid.Padding = (Thickness)FindResource(detailsResources, "ApplicationRootLayoutVerticalThicknes");
                detailsGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainPageTariffEmptyCellColor2");
                detailsGrid.ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)));
                detailsGrid.ColumnSpacing = 0d;
                detailsGrid.HorizontalOptions = LayoutOptions.Fill;
                detailsGrid.RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(24d)),
                    new RowDefinition(GridLength.Auto));
                detailsGrid.Style = (Style)FindResource(detailsResources, "GridStyle");
                detailsGrid.VerticalOptions = LayoutOptions.FillAndExpand;

                // The trigger compares against the string "True", and the binding has no
                // converter. The trigger fires only if the bound value matches that string after
                // conversion, not just any truthy value.
                var hideLossesTrigger = new DataTrigger(typeof(Grid)) {
                    Binding = TemplatedBinding("BindingContext.HideLossesDet"),
                    Value = "True"
                };
                // The trigger hides the losses column by giving it zero star width while keeping
                // four columns. Because the column indexes stay at 0 to 3, every child keeps its
                // placement; the other three columns split the width equally.
                hideLossesTrigger.Setters.Add(new Setter {
                    Property = Grid.ColumnDefinitionsProperty,
                    Value = new ColumnDefinitionCollection(
                        new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(0d, GridUnitType.Star)),
                        new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)))
                });
                detailsGrid.Triggers.Add(hideLossesTrigger);

                // The spinner spans the two middle columns of the value row, in the space the
                // value labels free up while loading. IsRunning stays true, and only visibility
                // follows PopupLossLoading.
                var loadingIndicator = new ActivityIndicator();
                Grid.SetRow(loadingIndicator, 1);
                Grid.SetColumn(loadingIndicator, 1);
                Grid.SetColumnSpan(loadingIndicator, 2);
                loadingIndicator.IsRunning = true;
                loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, TemplatedBinding("BindingContext.PopupLossLoading"));
                detailsGrid.Children.Add(loadingIndicator);

                detailsGrid.Children.Add(CreateHeaderLabel(detailsResources, 0, "По счетчику"));
                detailsGrid.Children.Add(CreateHeaderLabel(detailsResources, 1, "БУП"));
                var lossesHeader = CreateHeaderLabel(detailsResources, 2, "Потери");
                lossesHeader.VerticalOptions = LayoutOptions.Center;
                detailsGrid.Children.Add(lossesHeader);
                detailsGrid.Children.Add(CreateHeaderLabel(detailsResources, 3, "Итого"));

                detailsGrid.Children.Add(CreateValueLabel(detailsResources, 0));
                detailsGrid.Children.Add(CreateValueLabel(detailsResources, 1));

                var lossesValue = CreateValueLabel(detailsResources, 2);
                // This colour marks the losses value as tappable; it is the only value with a tap
                // gesture.
                lossesValue.TextColor = new Color(0.3647059f, 0.5529412f, 1f, 1f);
                var showDetailTap = new TapGestureRecognizer();
                showDetailTap.SetBinding(TapGestureRecognizer.CommandProperty, TemplatedBinding("BindingContext.ShowDetail1Command"));
                lossesValue.GestureRecognizers.Add(showDetailTap);
                detailsGrid.Children.Add(lossesValue);

                detailsGrid.Children.Add(CreateValueLabel(detailsResources, 3));

                var hideButton = new Button();
                Grid.SetRow(hideButton, 2);
                Grid.SetColumn(hideButton, 0);
                Grid.SetColumnSpan(hideButton, 4);
                hideButton.BackgroundColor = Colors.Transparent;
                hideButton.SetBinding(Button.CommandProperty, TemplatedBinding("BindingContext.HideLossDetailCommand"));
                hideButton.Text = "Скрыть";
                hideButton.TextColor = Colors.Blue;
                detailsGrid.Children.Add(hideButton);

                root.Children.Add(detailsGrid);

                // Root is a single-cell Grid, so both BoxViews overlay detailsGrid. End alignment
                // with a 1-unit size draws right and bottom divider lines.
                var verticalBorder = new BoxView {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 1d
                };
                // Passing null skips the local lookup, since these border views sit outside
                // detailsGrid's resources.
                verticalBorder.Color = (Color)FindResource(null, "BorderShadowColor");
                root.Children.Add(verticalBorder);

                var horizontalBorder = new BoxView {
                    HeightRequest = 1d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                horizontalBorder.Color = (Color)FindResource(null, "BorderShadowColor");
                root.Children.Add(horizontalBorder);

                return root;
            }

            private Label CreateHeaderLabel(ResourceDictionary resources, int column, string text) {
                var label = new Label();
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                label.Style = (Style)FindResource(resources, "LabelDetailStyle");
                label.Text = text;
                return label;
            }

            private Label CreateValueLabel(ResourceDictionary resources, int column) {
                var label = new Label();
                Grid.SetRow(label, 1);
                Grid.SetColumn(label, column);
                label.HorizontalOptions = LayoutOptions.Center;
                // This binding has no source, unlike the text binding, so PopupLossLoading is
                // resolved against the label's own BindingContext. The inverse converter hides the
                // values exactly while the spinner is shown.
                label.SetBinding(VisualElement.IsVisibleProperty, new Binding("PopupLossLoading",
                    converter: (IValueConverter)FindResource(resources, "InverseBooleanConverter")));
                // Setting Style as a dynamic resource replaces any style set earlier. It is
                // applied before the caller changes TextColor, so that value is set directly on
                // the label and the style does not override it.
                label.SetDynamicResource(VisualElement.StyleProperty, "FrameContentInfoHeaderStyle");
                // The format string is resolved once, when the label is built. Changing the
                // language later does not update labels that already exist.
                var consumptionFormat = (string)((IMarkupExtension)new TranslateExtension { Text = "ConsumptionFormat" }).ProvideValue(null);
                // The column index doubles as the LossDetails index, so LossDetails needs entries
                // at indexes 0 to 3. For example, column 2 binds "BindingContext.LossDetails[2]".
                label.SetBinding(Label.TextProperty, new Binding("BindingContext.LossDetails[" + column + "]",
                    converter: (IValueConverter)FindResource(resources, "MissingValueConverter"),
                    stringFormat: consumptionFormat,
                    source: RelativeBindingSource.TemplatedParent));
                return label;
            }

            /// <summary>
            /// All the template bindings resolve against the templated parent, so the paths start
            /// with "BindingContext." to reach its view model.
            /// </summary>
            private static Binding TemplatedBinding(string path) {
                return new Binding(path, source: RelativeBindingSource.TemplatedParent);
            }

            /// <summary>
            /// Lookup order is the local dictionary, then each entry of parentValues in order, then
            /// the application resources, so the nearest definition of a key wins. A key found
            /// nowhere throws KeyNotFoundException rather than returning null, so every cast at a
            /// call site either gets a value or never runs.
            /// </summary>
            private object FindResource(ResourceDictionary local, string key) {
                object value;
                if (local != null && local.TryGetValue(key, out value))
                    return value;
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        // A provider whose resources were never created is skipped without
                        // touching Resources.
                        if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out value))
                            return value;
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
