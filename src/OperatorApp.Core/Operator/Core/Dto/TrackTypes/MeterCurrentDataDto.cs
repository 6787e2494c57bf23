/*
 * Carries one meter reading as a float value, stamped with a date, a rate and parameter
 * identifiers.
 */
using System;

namespace Operator.Core.Dto.TrackTypes
{
    public class MeterCurrentDataDto
    {
        public int DataType { get; set; }
        public int IDParam { get; set; }
        public int Rate { get; set; }
        public DateTime Date { get; set; }
        public float Value { get; set; }
    }
}
