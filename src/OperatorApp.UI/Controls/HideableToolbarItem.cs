/*
 * Adds a bindable visibility flag and a two-way Number value to a toolbar item. When IsVisible
 * changes from true to false, the change callback saves the item's text and command and clears the
 * command so taps do nothing. When it changes from false to true, it puts the saved text and
 * command back.
 */
using System.Windows.Input;

namespace OperatorApp.UI.Controls
{

    public class HideableToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty NumberProperty = BindableProperty.Create(
            "Number",
            typeof(int),
            typeof(HideableToolbarItem),
            default(int),
            BindingMode.TwoWay);

        public int Number
        {
            get => (int)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        /// <summary>
        /// Defaults to true, so a new item starts tappable and has nothing saved until it is first
        /// hidden.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create("IsVisible", typeof(bool), typeof(HideableToolbarItem), true,
                BindingMode.OneWay, null, OnIsVisibleChanged);

        private static void OnIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Ignores changes raised on any other bindable type.
            if (bindable is not HideableToolbarItem item) return;

            // to make the item unclickable, we need to store the original click handler and text
            // then when the item is visible again, we can restore the original click handler and text
            if ((bool)newValue == false && (bool)oldValue == true)
            {
                item._oldText = item.Text;
                item._oldCommand = item.Command;
                item.Command = null;
            }

            // Returns unless this is a false-to-true change. True→true and false→false change
            // nothing, and true→false returns here after saving.
            if ((bool)newValue == false || (bool)oldValue == true) return;
            item.Text = item._oldText;
            item.Command = item._oldCommand;

            return;
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        private FileImageSource _oldImage;
        private ICommand _oldCommand;
        private string _oldText = "";
    }
}
