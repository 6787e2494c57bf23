#pragma warning disable
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace OperatorApp.UI.ResourceDictionaries;

[global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("ResourceDictionaries\\GridControlTemplates.xaml")]
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class GridControlTemplates : global::Microsoft.Maui.Controls.ResourceDictionary
{
	/// <summary>
	/// Lookups see only entries already added, so RadioButtonTemplate must be added before the
	/// RadioButton style that reads it.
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

		var __w_root = this;
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope0 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope1 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope2 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope3 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope4 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope5 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope6 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope7 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope8 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope9 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope10 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope11 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope12 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope13 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope14 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope15 = new global::Microsoft.Maui.Controls.Internals.NameScope();
		global::Microsoft.Maui.Controls.Internals.NameScope __nameScope16 = new global::Microsoft.Maui.Controls.Internals.NameScope();

		var consumptionDetailHeader2 = new ControlTemplate();
		consumptionDetailHeader2.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.cw() { _scope0 = __nameScope0, _scope1 = __nameScope0, _scope2 = __nameScope0, _scope3 = __nameScope1, _scope4 = __nameScope1, _scope5 = __nameScope0, _scope6 = __nameScope2, _scope7 = __nameScope2, _scope8 = __nameScope2, _scope9 = __nameScope2, _scope10 = __nameScope3, _scope11 = __nameScope3, _scope12 = __nameScope3, _scope13 = __nameScope4, _scope14 = __nameScope4, _scope15 = __nameScope4, _scope16 = __nameScope4, _scope17 = __nameScope5, _scope18 = __nameScope5, _scope19 = __nameScope5, _scope20 = __nameScope5, _scope21 = __nameScope0, _scope22 = __nameScope0, _scope23 = __nameScope6, _scope24 = __nameScope6, _scope25 = __nameScope0, _scope26 = __nameScope7, _scope27 = __nameScope7, _scope28 = __nameScope7, _scope29 = __nameScope7, _scope30 = __nameScope8, _scope31 = __nameScope8, _scope32 = __nameScope8, _scope33 = __nameScope0, _scope34 = __nameScope0, _scope35 = __nameScope0, _scope36 = __nameScope9, _scope37 = __nameScope9, _scope38 = __nameScope9, _scope39 = __nameScope10, _scope40 = __nameScope10, _scope41 = __nameScope10, _scope42 = __nameScope11, _scope43 = __nameScope11, _scope44 = __nameScope11, _scope45 = __nameScope12, _scope46 = __nameScope12, _scope47 = __nameScope12, _scope48 = __nameScope13, _scope49 = __nameScope13, _scope50 = __nameScope13, _scope51 = __nameScope0, _scope52 = __nameScope0, _scope53 = __nameScope14, _scope54 = __nameScope14, _scope55 = __nameScope0, _scope56 = __nameScope15, _scope57 = __nameScope15, _scope58 = __nameScope15, _scope59 = __nameScope15, _scope60 = __nameScope0, _scope61 = __nameScope0, _scope62 = __nameScope0, _scope63 = __nameScope0, _scope64 = __nameScope0, _scope65 = __nameScope0, _scope66 = __nameScope0, _scope67 = __nameScope0, _scope68 = __nameScope0, _scope69 = __nameScope0, _scope70 = __nameScope0, _scope71 = __nameScope0, _scope72 = __nameScope16, _scope73 = __nameScope16, _scope74 = __nameScope16, _scope75 = __nameScope16, _scope76 = __nameScope0, _scope77 = __nameScope0, parentValues = new object[] { consumptionDetailHeader2, __w_root }, root = __w_root }.LoadDataTemplate);
		Add("ConsumptionDetailHeader2", consumptionDetailHeader2);

		var consumptionDetailHeader3 = new ControlTemplate();
		consumptionDetailHeader3.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.cx() { _scope0 = __nameScope0, _scope1 = __nameScope0, _scope2 = __nameScope0, _scope3 = __nameScope1, _scope4 = __nameScope1, _scope5 = __nameScope0, _scope6 = __nameScope2, _scope7 = __nameScope2, _scope8 = __nameScope2, _scope9 = __nameScope2, _scope10 = __nameScope3, _scope11 = __nameScope3, _scope12 = __nameScope3, _scope13 = __nameScope4, _scope14 = __nameScope4, _scope15 = __nameScope4, _scope16 = __nameScope4, _scope17 = __nameScope5, _scope18 = __nameScope5, _scope19 = __nameScope5, _scope20 = __nameScope5, _scope21 = __nameScope0, _scope22 = __nameScope0, _scope23 = __nameScope6, _scope24 = __nameScope6, _scope25 = __nameScope0, _scope26 = __nameScope7, _scope27 = __nameScope7, _scope28 = __nameScope7, _scope29 = __nameScope7, _scope30 = __nameScope8, _scope31 = __nameScope8, _scope32 = __nameScope8, _scope33 = __nameScope0, _scope34 = __nameScope0, _scope35 = __nameScope0, _scope36 = __nameScope9, _scope37 = __nameScope9, _scope38 = __nameScope9, _scope39 = __nameScope10, _scope40 = __nameScope10, _scope41 = __nameScope10, _scope42 = __nameScope11, _scope43 = __nameScope11, _scope44 = __nameScope11, _scope45 = __nameScope12, _scope46 = __nameScope12, _scope47 = __nameScope12, _scope48 = __nameScope13, _scope49 = __nameScope13, _scope50 = __nameScope13, _scope51 = __nameScope0, _scope52 = __nameScope0, _scope53 = __nameScope14, _scope54 = __nameScope14, _scope55 = __nameScope0, _scope56 = __nameScope15, _scope57 = __nameScope15, _scope58 = __nameScope15, _scope59 = __nameScope15, _scope60 = __nameScope0, _scope61 = __nameScope0, _scope62 = __nameScope0, _scope63 = __nameScope0, _scope64 = __nameScope0, _scope65 = __nameScope0, _scope66 = __nameScope0, _scope67 = __nameScope0, _scope68 = __nameScope0, _scope69 = __nameScope0, _scope70 = __nameScope0, _scope71 = __nameScope0, _scope72 = __nameScope16, _scope73 = __nameScope16, _scope74 = __nameScope16, _scope75 = __nameScope16, _scope76 = __nameScope0, _scope77 = __nameScope0, parentValues = new object[] { consumptionDetailHeader3, __w_root }, root = __w_root }.LoadDataTemplate);
		Add("ConsumptionDetailHeader3", consumptionDetailHeader3);

		var consumptionPopup = new ControlTemplate();
		consumptionPopup.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.cy() { _scope0 = __nameScope0, _scope1 = __nameScope0, _scope2 = __nameScope0, _scope3 = __nameScope1, _scope4 = __nameScope1, _scope5 = __nameScope0, _scope6 = __nameScope2, _scope7 = __nameScope2, _scope8 = __nameScope2, _scope9 = __nameScope2, _scope10 = __nameScope3, _scope11 = __nameScope3, _scope12 = __nameScope3, _scope13 = __nameScope4, _scope14 = __nameScope4, _scope15 = __nameScope4, _scope16 = __nameScope4, _scope17 = __nameScope5, _scope18 = __nameScope5, _scope19 = __nameScope5, _scope20 = __nameScope5, _scope21 = __nameScope0, _scope22 = __nameScope0, _scope23 = __nameScope6, _scope24 = __nameScope6, _scope25 = __nameScope0, _scope26 = __nameScope7, _scope27 = __nameScope7, _scope28 = __nameScope7, _scope29 = __nameScope7, _scope30 = __nameScope8, _scope31 = __nameScope8, _scope32 = __nameScope8, _scope33 = __nameScope0, _scope34 = __nameScope0, _scope35 = __nameScope0, _scope36 = __nameScope9, _scope37 = __nameScope9, _scope38 = __nameScope9, _scope39 = __nameScope10, _scope40 = __nameScope10, _scope41 = __nameScope10, _scope42 = __nameScope11, _scope43 = __nameScope11, _scope44 = __nameScope11, _scope45 = __nameScope12, _scope46 = __nameScope12, _scope47 = __nameScope12, _scope48 = __nameScope13, _scope49 = __nameScope13, _scope50 = __nameScope13, _scope51 = __nameScope0, _scope52 = __nameScope0, _scope53 = __nameScope14, _scope54 = __nameScope14, _scope55 = __nameScope0, _scope56 = __nameScope15, _scope57 = __nameScope15, _scope58 = __nameScope15, _scope59 = __nameScope15, _scope60 = __nameScope0, _scope61 = __nameScope0, _scope62 = __nameScope0, _scope63 = __nameScope0, _scope64 = __nameScope0, _scope65 = __nameScope0, _scope66 = __nameScope0, _scope67 = __nameScope0, _scope68 = __nameScope0, _scope69 = __nameScope0, _scope70 = __nameScope0, _scope71 = __nameScope0, _scope72 = __nameScope16, _scope73 = __nameScope16, _scope74 = __nameScope16, _scope75 = __nameScope16, _scope76 = __nameScope0, _scope77 = __nameScope0, parentValues = new object[] { consumptionPopup, __w_root }, root = __w_root }.LoadDataTemplate);
		Add("ConsumptionPopup", consumptionPopup);

		var consumptionPopupDetailTemplate = new ControlTemplate();
		consumptionPopupDetailTemplate.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.cz() { _scope0 = __nameScope0, _scope1 = __nameScope0, _scope2 = __nameScope0, _scope3 = __nameScope1, _scope4 = __nameScope1, _scope5 = __nameScope0, _scope6 = __nameScope2, _scope7 = __nameScope2, _scope8 = __nameScope2, _scope9 = __nameScope2, _scope10 = __nameScope3, _scope11 = __nameScope3, _scope12 = __nameScope3, _scope13 = __nameScope4, _scope14 = __nameScope4, _scope15 = __nameScope4, _scope16 = __nameScope4, _scope17 = __nameScope5, _scope18 = __nameScope5, _scope19 = __nameScope5, _scope20 = __nameScope5, _scope21 = __nameScope0, _scope22 = __nameScope0, _scope23 = __nameScope6, _scope24 = __nameScope6, _scope25 = __nameScope0, _scope26 = __nameScope7, _scope27 = __nameScope7, _scope28 = __nameScope7, _scope29 = __nameScope7, _scope30 = __nameScope8, _scope31 = __nameScope8, _scope32 = __nameScope8, _scope33 = __nameScope0, _scope34 = __nameScope0, _scope35 = __nameScope0, _scope36 = __nameScope9, _scope37 = __nameScope9, _scope38 = __nameScope9, _scope39 = __nameScope10, _scope40 = __nameScope10, _scope41 = __nameScope10, _scope42 = __nameScope11, _scope43 = __nameScope11, _scope44 = __nameScope11, _scope45 = __nameScope12, _scope46 = __nameScope12, _scope47 = __nameScope12, _scope48 = __nameScope13, _scope49 = __nameScope13, _scope50 = __nameScope13, _scope51 = __nameScope0, _scope52 = __nameScope0, _scope53 = __nameScope14, _scope54 = __nameScope14, _scope55 = __nameScope0, _scope56 = __nameScope15, _scope57 = __nameScope15, _scope58 = __nameScope15, _scope59 = __nameScope15, _scope60 = __nameScope0, _scope61 = __nameScope0, _scope62 = __nameScope0, _scope63 = __nameScope0, _scope64 = __nameScope0, _scope65 = __nameScope0, _scope66 = __nameScope0, _scope67 = __nameScope0, _scope68 = __nameScope0, _scope69 = __nameScope0, _scope70 = __nameScope0, _scope71 = __nameScope0, _scope72 = __nameScope16, _scope73 = __nameScope16, _scope74 = __nameScope16, _scope75 = __nameScope16, _scope76 = __nameScope0, _scope77 = __nameScope0, parentValues = new object[] { consumptionPopupDetailTemplate, __w_root }, root = __w_root }.LoadDataTemplate);
		Add("ConsumptionPopupDetailTemplate", consumptionPopupDetailTemplate);

		var radioButtonTemplate = new ControlTemplate();
		radioButtonTemplate.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.da() { _scope0 = __nameScope0, _scope1 = __nameScope0, _scope2 = __nameScope0, _scope3 = __nameScope1, _scope4 = __nameScope1, _scope5 = __nameScope0, _scope6 = __nameScope2, _scope7 = __nameScope2, _scope8 = __nameScope2, _scope9 = __nameScope2, _scope10 = __nameScope3, _scope11 = __nameScope3, _scope12 = __nameScope3, _scope13 = __nameScope4, _scope14 = __nameScope4, _scope15 = __nameScope4, _scope16 = __nameScope4, _scope17 = __nameScope5, _scope18 = __nameScope5, _scope19 = __nameScope5, _scope20 = __nameScope5, _scope21 = __nameScope0, _scope22 = __nameScope0, _scope23 = __nameScope6, _scope24 = __nameScope6, _scope25 = __nameScope0, _scope26 = __nameScope7, _scope27 = __nameScope7, _scope28 = __nameScope7, _scope29 = __nameScope7, _scope30 = __nameScope8, _scope31 = __nameScope8, _scope32 = __nameScope8, _scope33 = __nameScope0, _scope34 = __nameScope0, _scope35 = __nameScope0, _scope36 = __nameScope9, _scope37 = __nameScope9, _scope38 = __nameScope9, _scope39 = __nameScope10, _scope40 = __nameScope10, _scope41 = __nameScope10, _scope42 = __nameScope11, _scope43 = __nameScope11, _scope44 = __nameScope11, _scope45 = __nameScope12, _scope46 = __nameScope12, _scope47 = __nameScope12, _scope48 = __nameScope13, _scope49 = __nameScope13, _scope50 = __nameScope13, _scope51 = __nameScope0, _scope52 = __nameScope0, _scope53 = __nameScope14, _scope54 = __nameScope14, _scope55 = __nameScope0, _scope56 = __nameScope15, _scope57 = __nameScope15, _scope58 = __nameScope15, _scope59 = __nameScope15, _scope60 = __nameScope0, _scope61 = __nameScope0, _scope62 = __nameScope0, _scope63 = __nameScope0, _scope64 = __nameScope0, _scope65 = __nameScope0, _scope66 = __nameScope0, _scope67 = __nameScope0, _scope68 = __nameScope0, _scope69 = __nameScope0, _scope70 = __nameScope0, _scope71 = __nameScope0, _scope72 = __nameScope16, _scope73 = __nameScope16, _scope74 = __nameScope16, _scope75 = __nameScope16, _scope76 = __nameScope0, _scope77 = __nameScope0, parentValues = new object[] { radioButtonTemplate, __w_root }, root = __w_root }.LoadDataTemplate);
		Add("RadioButtonTemplate", radioButtonTemplate);

		var radioButtonStyle = new Style(typeof(RadioButton));
		radioButtonStyle.Setters.Add(new Setter { Property = TemplatedView.ControlTemplateProperty, Value = FindStaticResource("RadioButtonTemplate") });
		Add(radioButtonStyle);

		var periodSelectTemplate = new ControlTemplate();
		periodSelectTemplate.LoadTemplate = new global::System.Func<object>(new GridControlTemplates.dc() { _scope0 = __nameScope0, _scope1 = __nameScope0, _scope2 = __nameScope0, _scope3 = __nameScope1, _scope4 = __nameScope1, _scope5 = __nameScope0, _scope6 = __nameScope2, _scope7 = __nameScope2, _scope8 = __nameScope2, _scope9 = __nameScope2, _scope10 = __nameScope3, _scope11 = __nameScope3, _scope12 = __nameScope3, _scope13 = __nameScope4, _scope14 = __nameScope4, _scope15 = __nameScope4, _scope16 = __nameScope4, _scope17 = __nameScope5, _scope18 = __nameScope5, _scope19 = __nameScope5, _scope20 = __nameScope5, _scope21 = __nameScope0, _scope22 = __nameScope0, _scope23 = __nameScope6, _scope24 = __nameScope6, _scope25 = __nameScope0, _scope26 = __nameScope7, _scope27 = __nameScope7, _scope28 = __nameScope7, _scope29 = __nameScope7, _scope30 = __nameScope8, _scope31 = __nameScope8, _scope32 = __nameScope8, _scope33 = __nameScope0, _scope34 = __nameScope0, _scope35 = __nameScope0, _scope36 = __nameScope9, _scope37 = __nameScope9, _scope38 = __nameScope9, _scope39 = __nameScope10, _scope40 = __nameScope10, _scope41 = __nameScope10, _scope42 = __nameScope11, _scope43 = __nameScope11, _scope44 = __nameScope11, _scope45 = __nameScope12, _scope46 = __nameScope12, _scope47 = __nameScope12, _scope48 = __nameScope13, _scope49 = __nameScope13, _scope50 = __nameScope13, _scope51 = __nameScope0, _scope52 = __nameScope0, _scope53 = __nameScope14, _scope54 = __nameScope14, _scope55 = __nameScope0, _scope56 = __nameScope15, _scope57 = __nameScope15, _scope58 = __nameScope15, _scope59 = __nameScope15, _scope60 = __nameScope0, _scope61 = __nameScope0, _scope62 = __nameScope0, _scope63 = __nameScope0, _scope64 = __nameScope0, _scope65 = __nameScope0, _scope66 = __nameScope0, _scope67 = __nameScope0, _scope68 = __nameScope0, _scope69 = __nameScope0, _scope70 = __nameScope0, _scope71 = __nameScope0, _scope72 = __nameScope16, _scope73 = __nameScope16, _scope74 = __nameScope16, _scope75 = __nameScope16, _scope76 = __nameScope0, _scope77 = __nameScope0, parentValues = new object[] { periodSelectTemplate, __w_root }, root = __w_root }.LoadDataTemplate);
		Add("PeriodSelectTemplate", periodSelectTemplate);
	}

	private object FindStaticResource(string key)
	{
		if (TryGetValue(key, out var value))
			return value;
		// Local entries win over application ones; a key found in neither throws.
		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		throw new global::Microsoft.Maui.Controls.Xaml.XamlParseException($"StaticResource not found for key {key}");
	}
}
