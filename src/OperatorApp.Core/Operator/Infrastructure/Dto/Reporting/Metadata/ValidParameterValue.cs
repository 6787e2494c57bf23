/*
 * One allowed report parameter value with its display label. The constructor takes the value
 * first, then the label.
 */
namespace Operator.Infrastructure.Dto.Reporting.Metadata
{
    public class ValidParameterValue
    {
        public string Label { get; private set; }
        public string Value { get; private set; }

        public ValidParameterValue(string value, string label)
        {
            Value = value;
            Label = label;
        }
    }
}
