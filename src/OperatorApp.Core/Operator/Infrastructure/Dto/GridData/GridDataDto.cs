/*
 * Holds one grid of readings for a date range: column headers, the rows, a map from row id to
 * point id, and minimum and maximum restriction maps. It also carries forecasts keyed by group id
 * and then by indicator code.
 */
namespace Operator.Infrastructure.Dto.GridData
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class GridDataDto
    {
        public bool OnlyTotals { get; set; }

        /// <summary>
        /// Список колонок с мнемониками
        /// </summary>
        public List<GridDataColumnHeader> ColumnHeaders { get; set; }
        
        public ICollection<GridDataRow> GridData { get; set; }
        public Dictionary<int, string> RowIdToPointId { get; set; }
        /// <summary>
        /// MinRestrictions and MaxRestrictions have the same two-level shape: a string key, then an
        /// int key, then a float limit.
        /// </summary>
        public Dictionary<string, Dictionary<int, float>> MinRestrictions { get; set; }
        public Dictionary<string, Dictionary<int, float>> MaxRestrictions { get; set; }
        public bool PeriodCutoff { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public object Years { get; set; }

        /// <summary>
        /// Прогнозы [Id группы] (Код показателя, прогноз)
        /// </summary>
        public Dictionary<int, Dictionary<string, double?>> ForecastedConsumptionForCurrentMonth { get; set; }
    }
}
