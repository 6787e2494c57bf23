/*
 * Holds resources declared in its paired XAML, compiled at build time and loaded on construction.
 */
using Microsoft.Maui.Controls.Shapes;

namespace OperatorApp.UI.ResourceDictionaries;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TextStyleResourceDictionary : ResourceDictionary
{
	public TextStyleResourceDictionary()
	{
		InitializeComponent();
	}
}
