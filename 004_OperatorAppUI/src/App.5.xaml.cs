namespace OperatorApp.UI;

public partial class App : Application
{
	/// <summary>
	/// Private and sealed, so only App can create or use it.
	/// </summary>
	private sealed class EmptyMarker
	{
		public EmptyMarker()
		{
		}
	}
}
