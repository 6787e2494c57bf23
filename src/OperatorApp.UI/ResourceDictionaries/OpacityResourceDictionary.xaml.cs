/*
 * Constructing this dictionary runs InitializeComponent, which loads its resources from the paired
 * XAML markup.
 */
namespace OperatorApp.UI.ResourceDictionaries;

public partial class OpacityResourceDictionary
{
    public OpacityResourceDictionary()
    {
        InitializeComponent();
    }
}
