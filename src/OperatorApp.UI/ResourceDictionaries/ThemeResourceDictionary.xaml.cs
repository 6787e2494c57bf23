/*
 * Code-behind for a XAML resource dictionary compiled at build time; the constructor loads its
 * resources.
 */
using Microsoft.Maui.Controls.Xaml;

namespace OperatorApp.UI.ResourceDictionaries
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeResourceDictionary : ResourceDictionary
    {
        public ThemeResourceDictionary()
        {
            InitializeComponent();
        }
    }
}
