/*
 * Describes one report parameter and its chosen value, and turns that value into a request string
 * according to DataType. After deserialization, DeserializedInit picks the valid value that
 * matches the first default and sets date parameters other than StartDT and EndDT to today.
 */
namespace Operator.Infrastructure.Dto.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Operator.Infrastructure.Dto.Reporting.Metadata;

    public class ReportParameterValueViewModel
    {
        public string ParameterName { get; set; }

        public string Prompt { get; set; }

        public bool MultiValue { get; set; }

        public bool BoolValue { get; set; }

        public float? LowerBound { get; set; }

        public float? UpperBound { get; set; }

        public bool Nullable { get; set; }

        public bool AllowBlank { get; set; }

        public IList<string> DefaultValues { get; set; }

        public IEnumerable<ValidParameterValue> ValidValues { get; set; }

        public ReportParameterKind DataType { get; set; }

        public bool Hidden { get; set; }

        public ValidParameterValue Value { get; set; }

        public string StringValue { get; set; }

        public DateTime DateTimeValue { get; set; }

        public string ParameterStringValue
        {
            get
            {
                // The literal text "null" is sent when no value is selected or DataType is not
                // handled.
                const string NullConst = "null";
                switch (DataType)
                {
                    case ReportParameterKind.Boolean:
                        // bool.ToString gives "True" or "False", capitalised.
                        return BoolValue.ToString();
                    case ReportParameterKind.DateTime:
                        // Sends only the date part in the sortable "s" pattern, so any time of day
                        // becomes T00:00:00.
                        return DateTimeValue.Date.ToString("s");
                    // Float, Integer, String and Unknown all send the selected
                    // ValidParameterValue's Value text unchanged.
                    case ReportParameterKind.Float:
                        return Value?.Value ?? NullConst;
                    case ReportParameterKind.Integer:
                        return Value?.Value ?? NullConst;
                    case ReportParameterKind.String:
                        return Value?.Value ?? NullConst;
                    case ReportParameterKind.Unknown:
                        return Value?.Value ?? NullConst;
                    default:
                        return NullConst;
                }
            }
        }

        #region Работа с ValidValues

        /// <summary>
        /// Serializers that honour OnDeserialized call this after filling the properties, so
        /// ValidValues and DefaultValues are set by then.
        /// </summary>
        [OnDeserialized]
        internal void DeserializedInit(StreamingContext context)
        {
            // Compares each valid value with the first default. If ValidValues is null or nothing
            // matches, Value becomes null.
            Value = ValidValues?.FirstOrDefault(
                d => d.Value == DefaultValues?.FirstOrDefault());

            //
            // Выставляем опорную дату в 00:00  и заполняем дату начала и конца периода первым днем месяца
            // В противном случае будут разные квартала и полугодия в зависимости от текущего времени
            //
            if (DataType == ReportParameterKind.DateTime && ParameterName != "StartDT"
                && ParameterName != "EndDT")
            {
                // Uses the local clock, so the date follows the server's time zone.
                DateTimeValue = DateTime.Now.Date;
            }
        }

        #endregion
    }
}
