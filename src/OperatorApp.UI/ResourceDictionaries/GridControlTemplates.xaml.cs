/*
 * Builds a resource dictionary that holds label and line styles and three control templates: a
 * consumption popup, its loss breakdown grid, and a display-period selector, each under a key. The
 * constructor fills the dictionary in a fixed order and resolves base styles from entries already
 * added or from the application resources. Each template stores a loader delegate, which builds a
 * fresh visual tree every time the template is applied. The templates bind through the templated
 * parent's BindingContext, so the hosting view's context must expose the commands and properties
 * that the paths name. The detail loader also receives this dictionary among its parent values and
 * searches it when resolving keys.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using OperatorApp.UI.Controls;
using OperatorApp.UI.Extensions;

namespace OperatorApp.UI.ResourceDictionaries;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("ResourceDictionaries\\GridControlTemplates.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class GridControlTemplates : global::Microsoft.Maui.Controls.ResourceDictionary
{
	/// <summary>
	/// All building happens during construction. If a base style, such as the one keyed
	/// ValueLayoutStyle, cannot yet be reached, construction fails with the exception that
	/// FindStaticResource throws.
	/// </summary>
	public GridControlTemplates()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Lookups see only entries already added, so a style's base style must be found here or in
	/// the application resources before the style is added.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private void InitializeComponent()
	{
		var frameContentInfoHeaderStyle = new Style(typeof(Label))
		{
			BasedOn = (Style)FindStaticResource("FrameContentLabelStyle"),
		};
		frameContentInfoHeaderStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("RobotoMediumFontFamily") });
		frameContentInfoHeaderStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
		frameContentInfoHeaderStyle.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("BlueCategoryTextOpacity") });
		frameContentInfoHeaderStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("MainPageTariffEmptyCellColor2") });
		Add("FrameContentInfoHeaderStyle", frameContentInfoHeaderStyle);

		var valueAccountingConsumtLabelStyle = new Style(typeof(Label))
		{
			BasedOn = (Style)FindStaticResource("ValueLayoutStyle"),
		};
		valueAccountingConsumtLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = FindStaticResource("AccountingPageConsumtValueFontSize") });
		valueAccountingConsumtLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		Add("ValueAccountingConsumtLabelStyle", valueAccountingConsumtLabelStyle);

		var lineUnderValue = new Style(typeof(global::Microsoft.Maui.Controls.Shapes.Line));
		lineUnderValue.Setters.Add(new Setter { Property = global::Microsoft.Maui.Controls.Shapes.Shape.AspectProperty, Value = Stretch.Uniform });
		lineUnderValue.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
		lineUnderValue.Setters.Add(new Setter { Property = global::Microsoft.Maui.Controls.Shapes.Shape.StrokeProperty, Value = new SolidColorBrush(global::Microsoft.Maui.Graphics.Color.FromArgb("#396EEE")) });
		lineUnderValue.Setters.Add(new Setter { Property = global::Microsoft.Maui.Controls.Shapes.Shape.StrokeThicknessProperty, Value = 1d });
		lineUnderValue.Setters.Add(new Setter { Property = global::Microsoft.Maui.Controls.Shapes.Line.X2Property, Value = 140d });
		Add("LineUnderValue", lineUnderValue);

		var labelValueStyle3 = new Style(typeof(Label))
		{
			BasedOn = (Style)FindStaticResource("ValueLayoutStyle"),
		};
		labelValueStyle3.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("BlueCategoryTextOpacity") });
		Add("LabelValueStyle3", labelValueStyle3);

		var consumptionPopup = new ControlTemplate();
		consumptionPopup.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.ConsumptionPopupTemplateLoader().LoadDataTemplate);
		Add("ConsumptionPopup", consumptionPopup);

		var consumptionPopupDetailTemplate = new ControlTemplate();
		consumptionPopupDetailTemplate.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.ConsumptionPopupDetailTemplateLoader() { parentValues = new object[] { consumptionPopupDetailTemplate, this } }.LoadDataTemplate);
		Add("ConsumptionPopupDetailTemplate", consumptionPopupDetailTemplate);

		var periodSelectTemplate = new ControlTemplate();
		periodSelectTemplate.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.PeriodSelectTemplateLoader().LoadDataTemplate);
		Add("PeriodSelectTemplate", periodSelectTemplate);
	}

	/// <summary>
	/// Resolves a key the way a static resource is resolved at load time: this dictionary first,
	/// then the application resources. If neither holds the key, it throws a XamlParseException
	/// that names the key. It reads only what exists at the moment of the call, so later changes to
	/// either dictionary do not reach values already taken.
	/// </summary>
	private object FindStaticResource(string key)
	{
		if (TryGetValue(key, out var value))
			return value;
		// The null-conditional guard lets the lookup reach the exception below when no application
		// or resources exist, rather than failing on a null reference.
		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
	}

    private sealed partial class ConsumptionPopupTemplateLoader
    {
        /// <summary>
        /// Builds the popup trigger: a tappable grid with a value label and an underline that
        /// follows the label's width. It runs each time the ControlTemplate is applied, so every
        /// templated view gets its own elements and name scope.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Read without a null check, so the template must only be applied once
            // Application.Current exists. The indexer lookups below throw KeyNotFoundException for
            // a missing key rather than returning null.
            var resources = Application.Current.Resources;

            var grid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0)
            };

            // HeaderStyle applies only to properties not set here, so the local font size of 13
            // and both alignments take precedence over it.
            var detailLabelPopup = new Label
            {
                StyleId = "DetailLabelPopup",
                FontSize = 13d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)resources["HeaderStyle"]
            };

            // A name scope on the root lets the label be found by its registered name inside this
            // template instance. Each call creates a new scope, so every instance can register the
            // same name.
            var nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(grid, nameScope);
            ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("DetailLabelPopup", detailLabelPopup);

            // Attached to the whole grid, so a tap anywhere in the template, not only on the text,
            // runs the parent context's ShowDetail1Command.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ShowDetail1Command", source: RelativeBindingSource.TemplatedParent));
            grid.GestureRecognizers.Add(tapGesture);

            // The value passes through the precision converter before it is shown. A missing
            // converter key throws at this point, while the template is being built.
            detailLabelPopup.SetBinding(Label.TextProperty,
                new Binding("BindingContext.ConsumptionDet",
                    converter: (IValueConverter)resources["FloatValueToStringPrecConverter"],
                    source: RelativeBindingSource.TemplatedParent));

            // Recolors the text only while the NullVisibilityConverter result for ConsumptionDet
            // matches the text True. Otherwise the label keeps whatever color HeaderStyle gives
            // it.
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

            // The local HorizontalOptions of Start overrides the Center setter in LineUnderValue,
            // so the line lines up with the label's left edge. TranslationY of 8 draws it below
            // the text without changing the layout. The style is looked up in the application
            // resources, not in this dictionary directly.
            var underline = new Line
            {
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)resources["LineUnderValue"],
                TranslationY = 8d
            };
            // Uses the same converter output as the color trigger above, so the underline and the
            // accent color depend on one condition.
            underline.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BindingContext.ConsumptionDet",
                    converter: (IValueConverter)resources["NullVisibilityConverter"],
                    source: RelativeBindingSource.TemplatedParent));
            // Follows the label's measured Width. Before the label's first layout its Width is -1,
            // which as a WidthRequest leaves the line's width unset.
            underline.SetBinding(VisualElement.WidthRequestProperty,
                new Binding("Width", source: detailLabelPopup));

            grid.Children.Add(underline);

            return grid;
        }
    }

    private sealed partial class ConsumptionPopupDetailTemplateLoader {

        /// <summary>
        /// Holds the ControlTemplate and the owning GridControlTemplates, supplied when the loader
        /// is created. FindResource walks them in this order after the local dictionary.
        /// </summary>
        internal object[] parentValues;

        /// <summary>
        /// Builds the loss breakdown: a grid of three rows and four columns with headers, values
        /// and a hide button, overlaid by borders one unit wide on its right and bottom edges.
        /// </summary>
        internal object LoadDataTemplate() {
            var root = new Grid();
            var detailsGrid = new Grid();
            // A new dictionary is created on each call. LabelDetailStyle must be added to it
            // before any header label is created, because CreateHeaderLabel resolves that key at
            // once.
            var detailsResources = new ResourceDictionary();
            detailsGrid.Resources = detailsResources;

            // ValueLayoutStyle is not in the local dictionary, so it is found in the parent chain
            // or in the application resources.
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

            // Unboxed directly, so the key must hold a Thickness; any other value throws
            // InvalidCastException.
            detailsGrid.Padding = (Thickness)FindResource(detailsResources, "ApplicationRootLayoutVerticalThicknes");
            detailsGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainPageTariffEmptyCellColor2");
            // Four equal star columns split the width evenly. On a width of 300, each column gets
            // 75.
            detailsGrid.ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.25, GridUnitType.Star)));
            detailsGrid.ColumnSpacing = 0d;
            detailsGrid.HorizontalOptions = LayoutOptions.Fill;
            // Row 0 sizes to the headers, row 1 is fixed at 24 for the values or the loading
            // indicator, and row 2 sizes to the hide button.
            detailsGrid.RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(24d)),
                new RowDefinition(GridLength.Auto));
            detailsGrid.Style = (Style)FindResource(detailsResources, "GridStyle");
            detailsGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            // While HideLossesDet matches True, the losses column (index 2) shrinks to zero and
            // the other three share the space. On a width of 300, each gets 300 × 0.33 / 0.99 =
            // 100. When the condition stops holding, the trigger restores the four equal columns.
            var hideLossesTrigger = new DataTrigger(typeof(Grid)) {
                Binding = TemplatedBinding("BindingContext.HideLossesDet"),
                Value = "True"
            };
            hideLossesTrigger.Setters.Add(new Setter {
                Property = Grid.ColumnDefinitionsProperty,
                Value = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0d, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0.33, GridUnitType.Star)))
            });
            detailsGrid.Triggers.Add(hideLossesTrigger);

            // Covers the two middle value cells of row 1 while PopupLossLoading is true. It always
            // runs, so only its visibility decides whether it shows.
            var loadingIndicator = new ActivityIndicator();
            Grid.SetRow(loadingIndicator, 1);
            Grid.SetColumn(loadingIndicator, 1);
            Grid.SetColumnSpan(loadingIndicator, 2);
            loadingIndicator.IsRunning = true;
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, TemplatedBinding("BindingContext.PopupLossLoading"));
            detailsGrid.Children.Add(loadingIndicator);

            // Header texts are fixed. The column index decides where each goes, and the losses
            // header in column 2 collapses with its column when losses are hidden.
            detailsGrid.Children.Add(CreateHeaderLabel(detailsResources, 0, "По счетчику"));
            detailsGrid.Children.Add(CreateHeaderLabel(detailsResources, 1, "БУП"));
            var lossesHeader = CreateHeaderLabel(detailsResources, 2, "Потери");
            lossesHeader.VerticalOptions = LayoutOptions.Center;
            detailsGrid.Children.Add(lossesHeader);
            detailsGrid.Children.Add(CreateHeaderLabel(detailsResources, 3, "Итого"));

            // The value label for column n reads LossDetails[n], so the list's first four entries
            // fill the four columns in order.
            detailsGrid.Children.Add(CreateValueLabel(detailsResources, 0));
            detailsGrid.Children.Add(CreateValueLabel(detailsResources, 1));

            // The losses figure is the only tappable value. Its tap runs ShowDetail1Command, the
            // same command the popup trigger uses.
            var lossesValue = CreateValueLabel(detailsResources, 2);
            lossesValue.TextColor = new Color(0.3647059f, 0.5529412f, 1f, 1f);
            var showDetailTap = new TapGestureRecognizer();
            showDetailTap.SetBinding(TapGestureRecognizer.CommandProperty, TemplatedBinding("BindingContext.ShowDetail1Command"));
            lossesValue.GestureRecognizers.Add(showDetailTap);
            detailsGrid.Children.Add(lossesValue);

            detailsGrid.Children.Add(CreateValueLabel(detailsResources, 3));

            // Spans all four columns in row 2, so it stays full width even when the losses column
            // collapses. Its command runs through the templated parent's context.
            var hideButton = new Button();
            Grid.SetRow(hideButton, 2);
            Grid.SetColumn(hideButton, 0);
            Grid.SetColumnSpan(hideButton, 4);
            hideButton.BackgroundColor = Colors.Transparent;
            hideButton.SetBinding(Button.CommandProperty, TemplatedBinding("BindingContext.HideLossDetailCommand"));
            hideButton.Text = "Скрыть";
            hideButton.TextColor = Colors.Blue;
            detailsGrid.Children.Add(hideButton);

            // The borders are added after the details grid in root's single cell, so they draw
            // over its right and bottom edges.
            root.Children.Add(detailsGrid);

            var verticalBorder = new BoxView {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 1d
            };
            // Passing null skips the local dictionary. The cast requires the key to resolve to a
            // Color, and a missing key throws KeyNotFoundException from FindResource.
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

        /// <summary>
        /// Places a fixed caption in row 0 of the given column. LabelDetailStyle wraps the caption
        /// to at most two lines.
        /// </summary>
        private Label CreateHeaderLabel(ResourceDictionary resources, int column, string text) {
            var label = new Label();
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            label.Style = (Style)FindResource(resources, "LabelDetailStyle");
            label.Text = text;
            return label;
        }

        /// <summary>
        /// Builds the row-1 value cell for one column. The binding path embeds the column number,
        /// so column 2 binds to BindingContext.LossDetails[2].
        /// </summary>
        private Label CreateValueLabel(ResourceDictionary resources, int column) {
            var label = new Label();
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, column);
            label.HorizontalOptions = LayoutOptions.Center;
            // This binding sets no source, so PopupLossLoading is read from the label's own
            // BindingContext rather than through the templated parent.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding("PopupLossLoading",
                converter: (IValueConverter)FindResource(resources, "InverseBooleanConverter")));
            // The dynamic lookup keeps the label tied to the key FrameContentInfoHeaderStyle, so
            // replacing that entry at run time restyles every value label.
            label.SetDynamicResource(VisualElement.StyleProperty, "FrameContentInfoHeaderStyle");
            // Evaluated once per label with a null service provider. The format string is captured
            // when the template is built, so later changes to the translation do not reach this
            // binding.
            var consumptionFormat = (string)((IMarkupExtension)new TranslateExtension { Text = "ConsumptionFormat" }).ProvideValue(null);
            // The converter runs first and StringFormat then formats its result, so the format
            // applies to whatever MissingValueConverter returns.
            label.SetBinding(Label.TextProperty, new Binding("BindingContext.LossDetails[" + column + "]",
                converter: (IValueConverter)FindResource(resources, "MissingValueConverter"),
                stringFormat: consumptionFormat,
                source: RelativeBindingSource.TemplatedParent));
            return label;
        }

        /// <summary>
        /// Each binding made here reads from the templated parent, whose BindingContext supplies
        /// the members named in the path.
        /// </summary>
        private static Binding TemplatedBinding(string path) {
            return new Binding(path, source: RelativeBindingSource.TemplatedParent);
        }

        /// <summary>
        /// Resolves a key from the local dictionary, then from each parent value in order, then
        /// from the application resources, and throws KeyNotFoundException if none holds it. With
        /// the parent values that GridControlTemplates supplies, the ControlTemplate entry passes
        /// neither type test and is skipped, so the owning dictionary is the second place searched.
        /// </summary>
        private object FindResource(ResourceDictionary local, string key) {
            object value;
            if (local != null && local.TryGetValue(key, out value))
                return value;
            if (parentValues != null) {
                foreach (var parent in parentValues) {
                    // An element's own resources are searched as well as a dictionary's.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out value))
                        return value;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                        return value;
                }
            }
            // This lookup runs when the template is built, not at construction, so it sees
            // application resources added after the dictionary was created.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }

    private sealed partial class PeriodSelectTemplateLoader
    {
        /// <summary>
        /// Builds the period selector: a header with a caption and a period type picker, a
        /// collapsed summary of the date range, and an expanded navigation row with arrows and a
        /// day picker. FilterDateExpanded switches between the collapsed and expanded parts and
        /// sets the height.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var showPeriod = new StackLayout();
            var periodPicker = new BorderlessPicker();

            var nameScope = new NameScope();
            NameScope.SetNameScope(showPeriod, nameScope);
            ((INameScope)nameScope).RegisterName("ShowPeriod", showPeriod);
            // The registered name is copied into StyleId only when no StyleId is already set.
            if (showPeriod.StyleId == null)
            {
                showPeriod.StyleId = "ShowPeriod";
            }
            ((INameScope)nameScope).RegisterName("PickerPeriodList", periodPicker);
            if (periodPicker.StyleId == null)
            {
                periodPicker.StyleId = "PickerPeriodList";
            }

            // FindResource returns null for a missing key, and unboxing null to Thickness throws
            // NullReferenceException. A missing style below only leaves Style null.
            showPeriod.Padding = (Thickness)FindResource("ApplicationInnerLayoutThicknes");
            // 51 is the collapsed height. The trigger below raises it to 71 while expanded and
            // restores 51 when the condition stops holding.
            showPeriod.HeightRequest = 51d;
            showPeriod.Spacing = 0d;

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
            captionLabel.GestureRecognizers.Add(TapCommand("BindingContext.FilterDateExpandCommand"));
            header.Children.Add(captionLabel);

            // Visible only while expanded, so the period type can be changed only from the
            // expanded view.
            periodPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            periodPicker.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.FilterDateExpanded"));
            periodPicker.SetBinding(Picker.ItemsSourceProperty, TemplateBinding("BindingContext.PeriodTypeList"));
            // The selected index drives whether the day picker below is visible: 0 shows it.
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
            // The converter inverts the expanded flag, so the summary shows only while collapsed,
            // opposite to the picker and the navigation host.
            summary.SetBinding(VisualElement.IsVisibleProperty,
                TemplateBinding("BindingContext.FilterDateExpanded", (IValueConverter)FindResource("InverseBooleanConverter")));
            // Tapping either the caption or the summary runs FilterDateExpandCommand, so both
            // places expand the collapsed view.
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
            // TimeEnd.
            beginDateLabel.SetBinding(Label.TextProperty, TemplateBinding("BindingContext.TimeBegin", stringFormat: "{0:dd.MM.yyyy}"));
            // Set locally, so this color takes precedence over any text color in InfoLabelStyle.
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
            navigationHost.SetBinding(VisualElement.IsVisibleProperty, TemplateBinding("BindingContext.FilterDateExpanded"));

            var navigation = new StackLayout
            {
                BackgroundColor = Colors.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Both arrows use the same image; the forward arrow is this one rotated by 180
            // degrees.
            var backArrow = new Image
            {
                Opacity = 0.54,
                Source = ImageSource.FromFile("arrow.png"),
                VerticalOptions = LayoutOptions.Center
            };
            // Moves the range back through DateMoveBackCommand; the forward arrow below uses
            // DateMoveForwardCommand.
            backArrow.GestureRecognizers.Add(TapCommand("BindingContext.DateMoveBackCommand"));
            navigation.Children.Add(backArrow);

            // The fixed width of 210 keeps both arrows in the same place whether the day picker is
            // shown or hidden.
            var selectors = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 210d
            };

            var datePicker = new BorderlessDatePicker();
            // The day picker writes TimeBegin, the start of the range.
            datePicker.SetBinding(DatePicker.DateProperty, TemplateBinding("BindingContext.TimeBegin"));
            datePicker.HorizontalOptions = LayoutOptions.CenterAndExpand;
            // Starts hidden. Only the trigger for index "0" (a day) shows it; for the other periods
            // the arrows move the range.
            datePicker.IsVisible = false;
            datePicker.Style = (Style)FindResource("DatePickerHeaderStyle");
            datePicker.VerticalOptions = LayoutOptions.Center;
            datePicker.Triggers.Add(ShowWhenPeriodType(typeof(BorderlessDatePicker), "0"));
            selectors.Children.Add(datePicker);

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
        /// Returns null instead of throwing when there is no application or the key is missing, so
        /// callers that cast to a reference type get null.
        /// </summary>
        private static object FindResource(string key)
        {
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value)
                ? value
                : null;
        }

        /// <summary>
        /// BindingMode.Default lets each target property choose its own mode, so the picker's
        /// selected index and the date picker's date write back to the context as their defaults
        /// allow.
        /// </summary>
        private static BindingBase TemplateBinding(string path, IValueConverter converter = null, string stringFormat = null)
        {
            return new Binding(path, BindingMode.Default, converter, null, stringFormat, RelativeBindingSource.TemplatedParent);
        }

        private static TapGestureRecognizer TapCommand(string path)
        {
            // A single tap is enough to fire the bound command.
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, TemplateBinding(path));
            return tap;
        }

        /// <summary>
        /// Builds a trigger that sets IsVisible to true while PeriodTypeIndex matches the given
        /// text. When the value differs, the element goes back to its locally set IsVisible.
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
