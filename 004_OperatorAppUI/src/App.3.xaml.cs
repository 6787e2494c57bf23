using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Operator.Infrastructure.Navigation;

namespace OperatorApp.UI;

public partial class App : Application
{
    private sealed partial class InternalState
    {
        /// <summary>
        /// Leaves every field at its default; as a private nested class, only App can construct it.
        /// </summary>
        public InternalState()
        {
        }
    }
}
