/*
 * Bundles one meter and its status with its rated consumption items and an optional forecast for
 * the current month.
 */
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    public class MainPageDataDto
    {
        public CustomerMeterWithStatus Meter { get; set; }

        public ICollection<RatedConsumptionItem> RatedConsumption { get; set; }

        public double? ForecastedConsumptionForCurrentMonth { get; set; }
    }
}
