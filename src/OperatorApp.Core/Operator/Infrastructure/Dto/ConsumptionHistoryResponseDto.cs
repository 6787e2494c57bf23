using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Consumption history together with the years the user can pick.
    /// </summary>
    public class ConsumptionHistoryResponseDto
    {
        /// <summary>
        /// Возможные для выбора годы
        /// </summary>
        public ICollection<int> Years { get; set; }

        /// <summary>
        /// Данные по потреблению
        /// </summary>
        public ICollection<AccountingDataReportRatedItem> Consumption { get; set; }
    }
}
