using Picker = Microsoft.Maui.Controls.Picker;

namespace CustomerApp.Helpers;

public static class Settings
{
    static readonly string SettingsDefault = string.Empty;

    private const string SettingsKey = "settings_key";

    /// <summary>
    /// Unfocusing first lets a second call reopen the dropdown; Focus on an already focused picker
    /// would otherwise do nothing.
    /// </summary>
    public static void DisplayPickerDropdown(this Picker picker)
    {
        if (picker.IsFocused) picker.Unfocus();
        picker.Focus();
    }


    /// <summary>
    /// Always reads as an empty string and discards writes.
    /// </summary>
    public static string GeneralSettings
    {
        get => "";
        set { }
    }
}
