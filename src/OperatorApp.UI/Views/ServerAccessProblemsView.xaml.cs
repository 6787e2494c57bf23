/*
 * Code-behind for a content view whose XAML is compiled at build time and loaded on construction.
 */
namespace OperatorApp.UI.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ServerAccessProblemsView : ContentView
{
	public ServerAccessProblemsView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The cast throws if BindingContext holds another type; a null context yields null.
	/// </summary>
	private ViewModels.ServerAccessProblemsViewModel Model => (ViewModels.ServerAccessProblemsViewModel)BindingContext;

	private void OnTapped(object sender, EventArgs e)
	{
	}
}
