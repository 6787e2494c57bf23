/*
 * Image-button trigger action that swaps the button between ShowIcon and HideIcon and flips
 * HidePassword on each tap, raising PropertyChanged so bound views can react.
 */
using System.ComponentModel;

namespace OperatorApp.UI.Helpers;

public class ShowPasswordTriggerAction : TriggerAction<ImageButton>, INotifyPropertyChanged
{

    public string ShowIcon { get; set; } = null!;
    public string HideIcon { get; set; } = null!;

    private bool _hidePassword = true;
    public bool HidePassword
    {
        get { return this._hidePassword; }
        set
        {
            if (this._hidePassword != value)
            {
                this._hidePassword = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HidePassword)));
            }
        }
    }

    protected override void Invoke(ImageButton sender)
    {
        // The icon is chosen from the state before the flip: starting hidden, a tap shows ShowIcon
        // and sets HidePassword to false.
        sender.Source = HidePassword ? ShowIcon : HideIcon;
        HidePassword = !HidePassword;
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
