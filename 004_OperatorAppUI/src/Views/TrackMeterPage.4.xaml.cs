using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using OperatorApp.UI.Controls;

namespace OperatorApp.UI.Views {
    public partial class TrackMeterPage : BaseContentPage {
        private sealed partial class ky {
            internal sealed partial class kz {
                internal object LoadDataTemplate() {
                    var secondaryTextColor = Color.FromArgb("#383838");
                    var dividerColor = Color.FromArgb("#EBEAEF");

                    var container = new StackLayout {
                        Padding = new Thickness(0),
                        BackgroundColor = Colors.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0
                    };

                    var card = new Border {
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Style = (Style)FindResource("BorderRoundStyle")
                    };

                    // Three columns split about one third each, with the middle one slightly wider
                    // for the input box; five auto rows hold, in order, the header, the captions,
                    // the dates and unit, and the values, with the last row unused.
                    var grid = new Grid {
                        Margin = new Thickness(0),
                        ColumnDefinitions = {
                            new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                            new ColumnDefinition(new GridLength(0.34, GridUnitType.Star)),
                            new ColumnDefinition(new GridLength(0.33, GridUnitType.Star))
                        },
                        ColumnSpacing = 0,
                        RowDefinitions = {
                            new RowDefinition(GridLength.Auto),
                            new RowDefinition(GridLength.Auto),
                            new RowDefinition(GridLength.Auto),
                            new RowDefinition(GridLength.Auto),
                            new RowDefinition(GridLength.Auto)
                        },
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.Fill
                    };

                    var tariffHeader = new Label {
                        BackgroundColor = (Color)FindResource("MeterTariffHeaderColor"),
                        FontSize = 16,
                        HeightRequest = 32,
                        HorizontalOptions = LayoutOptions.Fill,
                        Style = (Style)FindResource("CellLabelStyle"),
                        TextColor = (Color)FindResource("MeterTariffHeaderTextColor")
                    };
                    // The header spans all three columns of row 0 and is hidden through
                    // TariffVisible, for example when the meter has only one tariff row to show.
                    Grid.SetColumn(tariffHeader, 0);
                    Grid.SetColumnSpan(tariffHeader, 3);
                    tariffHeader.SetBinding(VisualElement.IsVisibleProperty, new Binding("TariffVisible"));
                    tariffHeader.SetBinding(Label.TextProperty, new Binding("TariffName"));
                    // When TariffNumber equals "2" the header takes a fixed blue background and
                    // the second-tariff text color; any other value keeps the resource colors set
                    // above. The trigger compares against the string "2".
                    var secondTariffTrigger = new DataTrigger(typeof(Label)) {
                        Binding = new Binding("TariffNumber"),
                        Value = "2"
                    };
                    secondTariffTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#396EEE") });
                    secondTariffTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("MeterTariff2HeaderTextColor") });
                    tariffHeader.Triggers.Add(secondTariffTrigger);
                    grid.Children.Add(tariffHeader);

                    var previousCaption = new Label {
                        LineBreakMode = LineBreakMode.WordWrap,
                        MaxLines = 2,
                        Opacity = 0.6,
                        Style = (Style)FindResource("CellLabelStyle"),
                        Text = "Предыдущее показание",
                        TextColor = secondaryTextColor
                    };
                    Grid.SetRow(previousCaption, 1);
                    Grid.SetColumn(previousCaption, 0);
                    grid.Children.Add(previousCaption);

                    // This colored panel spans rows 1 to 3 of the middle column and is added
                    // before the labels and the entry in those cells, so it is drawn behind them
                    // and shades the whole current-reading column.
                    var currentBackground = new StackLayout {
                        BackgroundColor = Color.FromArgb("#CFEFFF")
                    };
                    Grid.SetRow(currentBackground, 1);
                    Grid.SetRowSpan(currentBackground, 3);
                    Grid.SetColumn(currentBackground, 1);
                    grid.Children.Add(currentBackground);

                    var currentCaption = new Label {
                        LineBreakMode = LineBreakMode.WordWrap,
                        MaxLines = 2,
                        Style = (Style)FindResource("CellLabelStyle"),
                        Text = "Текущее показание"
                    };
                    Grid.SetRow(currentCaption, 1);
                    Grid.SetColumn(currentCaption, 1);
                    grid.Children.Add(currentCaption);

                    var consumptionCaption = new Label {
                        MaxLines = 2,
                        Style = (Style)FindResource("CellLabelStyle"),
                        Text = "Потребление"
                    };
                    Grid.SetRow(consumptionCaption, 1);
                    Grid.SetColumn(consumptionCaption, 2);
                    grid.Children.Add(consumptionCaption);

                    var datesGrid = new Grid {
                        Padding = new Thickness(0),
                        ColumnDefinitions = {
                            new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                            new ColumnDefinition(new GridLength(0.34, GridUnitType.Star)),
                            new ColumnDefinition(new GridLength(0.33, GridUnitType.Star))
                        },
                        RowDefinitions = {
                            new RowDefinition(GridLength.Auto),
                            new RowDefinition(GridLength.Auto)
                        }
                    };
                    // The dates sit in their own nested grid with the same column ratios, so each
                    // date lines up under its caption while the previous unit gets a second row
                    // under the previous date.
                    Grid.SetRow(datesGrid, 2);
                    Grid.SetColumnSpan(datesGrid, 3);

                    // The negative vertical offsets pull the date and unit labels up toward the
                    // captions above them; they only move the drawing and do not change the row
                    // heights.
                    var previousDate = new Label {
                        Opacity = 0.6,
                        Style = (Style)FindResource("CellLabelStyle"),
                        TextColor = secondaryTextColor,
                        TranslationY = -2
                    };
                    Grid.SetColumn(previousDate, 0);
                    // The previous date is shown or hidden by whether PrevValue is null, not by
                    // the date itself, so a meter with no previous reading hides its date even if
                    // PrevDateValue is set.
                    previousDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("PrevValue", converter: (IValueConverter)FindResource("NullVisibilityConverter")));
                    previousDate.SetBinding(Label.TextProperty, new Binding("PrevDateValue", stringFormat: "{0:dd.MM.yyyy HH:mm}"));
                    datesGrid.Children.Add(previousDate);

                    var currentDate = new Label {
                        Style = (Style)FindResource("CellLabelStyle"),
                        TranslationY = -2
                    };
                    Grid.SetColumn(currentDate, 1);
                    currentDate.SetBinding(Label.TextProperty, new Binding("DateValue", stringFormat: "{0:dd.MM.yyyy HH:mm}"));
                    datesGrid.Children.Add(currentDate);

                    var previousUnit = new Label {
                        Opacity = 0.6,
                        Style = (Style)FindResource("CellLabelStyle"),
                        TextColor = secondaryTextColor,
                        TranslationY = -6
                    };
                    Grid.SetRow(previousUnit, 1);
                    previousUnit.SetBinding(VisualElement.IsVisibleProperty, new Binding("PrevUnitVisible"));
                    // The unit text binds through Parent, so it depends on the row's parent object
                    // exposing PrevUnit; its visibility comes separately from PrevUnitVisible on
                    // the row.
                    previousUnit.SetBinding(Label.TextProperty, new Binding("Parent.PrevUnit.ShortName"));
                    datesGrid.Children.Add(previousUnit);

                    grid.Children.Add(datesGrid);

                    var leftDivider = new Line {
                        Stroke = new SolidColorBrush(dividerColor),
                        Style = (Style)FindResource("LineDivider"),
                        VerticalOptions = LayoutOptions.Start
                    };
                    // The dividers sit at the top of the value row in the outer columns only; the
                    // middle column has the bordered entry and its background instead.
                    Grid.SetRow(leftDivider, 3);
                    Grid.SetColumn(leftDivider, 0);
                    grid.Children.Add(leftDivider);

                    var rightDivider = new Line {
                        Stroke = new SolidColorBrush(dividerColor),
                        Style = (Style)FindResource("LineDivider"),
                        VerticalOptions = LayoutOptions.Start
                    };
                    Grid.SetRow(rightDivider, 3);
                    Grid.SetColumn(rightDivider, 2);
                    grid.Children.Add(rightDivider);

                    var previousValue = new Label {
                        FontSize = 14,
                        HorizontalOptions = LayoutOptions.Center,
                        Opacity = 0.6,
                        Style = (Style)FindResource("SubHeaderStyle"),
                        TextColor = secondaryTextColor
                    };
                    Grid.SetRow(previousValue, 3);
                    Grid.SetColumn(previousValue, 0);
                    // A null previous reading shows "Нет" instead of an empty cell; non-null
                    // values use three decimals, so 12.5 is shown as 12.500.
                    previousValue.SetBinding(Label.TextProperty, new Binding("PrevValue", stringFormat: "{0:F3}") { TargetNullValue = "Нет" });
                    grid.Children.Add(previousValue);

                    var valueBorder = new Border {
                        Margin = new Thickness(0),
                        Padding = new Thickness(1, 1),
                        HorizontalOptions = LayoutOptions.Fill,
                        Stroke = Brush.Gray,
                        StrokeThickness = 1
                    };
                    Grid.SetRow(valueBorder, 3);
                    Grid.SetColumn(valueBorder, 1);
                    // The border's background comes from the row so it can frame the entry in a
                    // state color, while the entry itself stays white inside the one-unit padding.
                    valueBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("ValueBorderColor"));

                    var valueEntry = new BorderedEntry {
                        Margin = new Thickness(0),
                        BackgroundColor = Colors.White,
                        FontSize = 14,
                        HeightRequest = 27,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Keyboard = Keyboard.Numeric,
                        Placeholder = "Ввести",
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // Completed, TextChanged and Unfocused all go to the page's handlers, so
                    // editing behavior for the reading lives there and not in this template.
                    valueEntry.Completed += root.BorderedEntry_Completed;
                    valueEntry.SetDynamicResource(Entry.FontFamilyProperty, "RobotoMediumFontFamily");
                    // The entry is editable only while Meter.Sended is false; once the reading is
                    // sent the inverse converter disables the box, which locks the value the
                    // operator can no longer change.
                    valueEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("Meter.Sended", converter: (IValueConverter)FindResource("InverseBooleanConverter")));
                    valueEntry.SetBinding(Entry.TextProperty, new Binding("Value"));
                    valueEntry.TextChanged += root.BorderedEntry_TextChanged;
                    valueEntry.Unfocused += root.BorderedEntry_Unfocused;
                    valueBorder.Content = valueEntry;
                    grid.Children.Add(valueBorder);

                    var consumptionValue = new Label {
                        FontSize = 14,
                        HorizontalOptions = LayoutOptions.Center,
                        Opacity = 0.5,
                        Style = (Style)FindResource("HeaderStyle")
                    };
                    Grid.SetRow(consumptionValue, 3);
                    Grid.SetColumn(consumptionValue, 2);
                    // Consumption stays "--" until a value exists, and then uses three decimals
                    // like the previous reading so the two columns line up, for example 130.250
                    // minus 120.000 is shown as 10.250.
                    consumptionValue.SetBinding(Label.TextProperty, new Binding("Consumption", stringFormat: "{0:F3}") { TargetNullValue = "--" });
                    grid.Children.Add(consumptionValue);

                    card.Content = grid;
                    container.Children.Add(card);
                    return container;
                }

                /// <summary>
                /// Looks up a resource on the page first and then on the application, so a
                /// page-level key shadows an app-level one with the same name. A key found in
                /// neither throws instead of returning null, so a misspelled style or converter
                /// name fails when the template is built rather than leaving a control unstyled.
                /// </summary>
                private object FindResource(string key) {
                    if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                        return value;
                    if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                        return value;
                    throw new KeyNotFoundException($"Resource \"{key}\" not found.");
                }
            }
        }
    }
}
