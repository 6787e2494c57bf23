/*
 * One tariff's reading and consumption, with figures for the previous month, the previous year,
 * and the same month a year earlier. Every number and the timestamp are nullable.
 */
using System;

namespace Operator.Infrastructure.Dto
{
    public class RatedConsumptionItem
    {
        public double? Value { get; set; }
        public double? Consumption { get; set; }
        public double? PrevMonthConsumption { get; set; }
        public double? PrevYearConsumption { get; set; }
        public double? PrevYearPrevMonthConsumption { get; set; }

        public DateTime? Timestamp { get; set; }

        public int TariffNumber { get; set; }
        public string TariffName { get; set; }
    }
}
