/*
 * Describes one row of a grid tree: its place in the hierarchy (ParentId, Level, RealLevel,
 * IsLeaf, Index) and its readings. Values and States are keyed by the same parameter-id string.
 */
namespace Operator.Infrastructure.Dto.GridData
{
    using System.Collections.Generic;

    public class GridDataRow
    {
        public int RealLevel { get; set; }

        /// <summary>
        /// Id of point param
        /// </summary>
        public int Id { get; set; }
        
        public long Timestamp { get; set; }
        public int Index { get; set; }
        public int ParentId { get; set; }
        public int Level { get; set; }
        public bool IsLeaf { get; set; }
        public string Text { get; set; }
        public string ShortText { get; set; }
        public bool Span { get; set; }

        /// <summary>
        /// [PARAM_ID] Value
        /// </summary>
        public Dictionary<string, double?> Values { get; set; }
        
        /// <summary>
        /// [PARAM_ID] State
        /// </summary>
        public Dictionary<string, int> States { get; set; }

        /// <summary>
        /// RateNumber is nullable, so a row can have no rate at all, while Amount and PointId
        /// default to 0.
        /// </summary>
        public int? RateNumber { get; set; }
        public int Amount { get; set; }
        public int PointId { get; set; }
    }
}
