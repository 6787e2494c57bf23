/*
 * Loads its content from compiled XAML in the constructor and closes itself when the tap gesture
 * recognizer fires. It has no other behaviour.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using OperatorApp.Core.Interfaces;
using OperatorApp.UI.ViewModels;

namespace OperatorApp.UI.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MeterPhotoDialog : Popup
{
	public MeterPhotoDialog()
	{
		InitializeComponent();
	}

    private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        Close();
    }
}
