/*
 * Declares a ViewCell subclass that adds nothing; its constructor is empty.
 */
using Microsoft.Maui.Controls;

namespace OperatorApp.UI.Controls
{
    public class NonSelectableViewCell : ViewCell
    {
        public NonSelectableViewCell()
        {
        }
    }
}
