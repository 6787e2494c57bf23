using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls;

namespace DorroVik.Operator.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LoadInfoDialog : Frame
{
    /// <summary>
    /// Built from compiled XAML; the view sets no BindingContext of its own.
    /// </summary>
    public LoadInfoDialog()
    {
        InitializeComponent();
    }

}
