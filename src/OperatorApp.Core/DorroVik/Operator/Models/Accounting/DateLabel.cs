/*
 * Immutable pairing of a date-time with a display label, both set at construction.
 */
namespace DorroVik.Operator.Models.Accounting {
    public class DateLabel {
        public DateTime DateTime { get; }
        public string Label { get; }

        public DateLabel(DateTime dateTime, string label) {
            DateTime = dateTime;
            Label = label;
        }
    }
}
