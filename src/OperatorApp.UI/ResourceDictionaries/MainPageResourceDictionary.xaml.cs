/*
 * Backs a XAML-defined resource dictionary whose markup is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace OperatorApp.UI.ResourceDictionaries;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPageResourceDictionary : ResourceDictionary
{
	public MainPageResourceDictionary()
	{
		// Loads the resources declared in the XAML markup into this dictionary.
		InitializeComponent();
	}
}
