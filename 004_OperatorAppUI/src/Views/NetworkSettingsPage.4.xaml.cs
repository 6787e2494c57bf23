using OperatorApp.UI.ViewModels.Settings;

namespace OperatorApp.UI.Views;

public partial class NetworkSettingsPage : BaseContentPage
{
	public NetworkSettingsPage()
	{
		InitializeComponent();
		
		// Only the three entries are subscribed here, so the Picker branch runs only if a picker
		// is wired to this handler elsewhere.
		TcpPortEntry.Focused += OnPortEntryFocused;
		SerialPortEntry.Focused += OnPortEntryFocused;
		ModbusPortEntry.Focused += OnPortEntryFocused;
	}
	
	/// <summary>
	/// One handler serves every port field; the caption comes from the entry's AutomationId, so an
	/// entry whose AutomationId matches none of the three names gets an empty caption.
	/// </summary>
	private void OnPortEntryFocused(object? sender, FocusEventArgs e)
	{
		if (sender is Entry entry)
		{
			SelectedPortWidget.SelectedBinding = new Binding(entry.Id.ToString()!);

			SelectedPortLabel.Text = entry.AutomationId switch
			{
				nameof(TcpPortEntry) => Resources["TcpPortText"].ToString(),
				nameof(SerialPortEntry) => Resources["SerialPortText"].ToString(),
				nameof(ModbusPortEntry) => Resources["ModbusPortText"].ToString(),
				_ => string.Empty,
			};
		}
		else if (sender is Picker picker)
		{
			// The serial speed caption is fixed, whichever picker sends the event.
			SelectedPortWidget.SelectedBinding = new Binding(picker.Id.ToString()!);
			SelectedPortLabel.Text = Resources["SerialSpeedText"].ToString();
		}
	}
	
	private void OnPortEntryUnfocused(object? sender, FocusEventArgs e)
	{
	}
}
