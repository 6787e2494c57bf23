/*
 * Constructing this dictionary runs InitializeComponent, which fills it with entries declared in
 * its XAML markup.
 */
namespace OperatorApp.UI.ResourceDictionaries;

public partial class SpacingResourceDictionary
{
    public SpacingResourceDictionary()
    {
        InitializeComponent();
    }
}
