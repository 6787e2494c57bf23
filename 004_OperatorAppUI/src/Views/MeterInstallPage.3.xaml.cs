using Microsoft.Maui.Controls.Xaml;
using OperatorApp.UI.Infrastructure;
using OperatorApp.UI.Services;
using OperatorApp.UI.ViewModels;
using OperatorApp.UI.Views;

namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MeterInstallPage : BaseContentPage
{
    /// <summary>
    /// Parameterless constructor, so the page can be created from XAML or by the container without
    /// arguments.
    /// </summary>
    public MeterInstallPage()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }
}
