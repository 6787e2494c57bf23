using OperatorApp.UI.ViewModels;
using Operator.Infrastructure;
using OperatorApp.Microcontroller;

namespace OperatorApp.UI.Views;

public partial class NetworkSettingsPage : BaseContentPage
{
    public NetworkSettingsPage()
    {
        InitializeComponent();
        this.GetViewModel<NetworkSettingsPageModel>(out var model, out var factory);
        BindingContext = model;
    }
    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        // Runs only once a handler is attached, because the toolbar items are adjusted for the
        // native view.
        if (Handler != null)
        {
            // Matches on the literal button text, so a label change or translation means no item
            // is found and the toolbar keeps its default order.
            var addButton = Toolbar?.FirstOrDefault(i => i.Text is "新建");
            if (addButton != null)
            {
                addButton.Priority = 0;
                addButton.Order = ToolbarItemOrder.Primary;
            }
        }
    }
}
