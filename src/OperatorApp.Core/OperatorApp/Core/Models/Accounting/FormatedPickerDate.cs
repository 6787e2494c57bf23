/*
 * Immutable pairing of a date with the display text shown for it in a picker list.
 */
namespace OperatorApp.Core.Models.Accounting
{
    public class FormatedPickerDate
    {
        public DateTime DateTimeItem { get; }

        public string Item { get; }

        public FormatedPickerDate(DateTime dateTime, string itemName)
        {
            this.DateTimeItem = dateTime;
            this.Item = itemName;
        }



    }
}
