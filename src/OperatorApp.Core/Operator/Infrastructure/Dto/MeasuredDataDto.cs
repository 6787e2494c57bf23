/*
 * Holds one tariff reading: timestamp, nullable value and consumption, integer state, a source
 * label and an untyped document object.
 */
using System;

namespace Operator.Infrastructure.Dto
{
    public class MeasuredDataDto
    {
        public int TariffNumber { get; set; }

        public string TariffName { get; set; }

        public DateTime Timestamp { get; set; }

        public double? Value { get; set; }

        public int State { get; set; }

        public double? Consumption { get; set; }

        public string Source { get; set; }

        public object Document { get; set; }
    }
}
