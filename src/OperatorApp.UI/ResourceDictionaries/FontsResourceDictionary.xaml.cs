/*
 * Code-behind for a XAML-compiled resource dictionary; it adds nothing beyond the base
 * ResourceDictionary except loading its declared entries at construction.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Internals;


namespace OperatorApp.UI.ResourceDictionaries
{
	[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class FontsResourceDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
		public FontsResourceDictionary()
		{
			// InitializeComponent fills this dictionary from its paired XAML; without it an
			// instance would hold no entries.
			InitializeComponent();
		}
	}
}
