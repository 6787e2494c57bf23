/*
 * One result row of an unaccounted report: parameter, point, tariff, date, an optional value with
 * state and overflow warning, and flags for total or item rows at point, tariff or value level.
 * OrderIndex gives its position. PointId is a string here, unlike the int PointId in other types.
 */
namespace Operator.Infrastructure.Dto.UnAccounted
{
    using System;

    public class UnAccountedResultData
    {
        public int ParameterTypeId { get; set; }
        public string PointId { get; set; }
        public int? RateNumber { get; set; }
        public DateTime? Date { get; set; }
        public string ParameterName { get; set; }
        public string ParameterUnitsName { get; set; }
        public string PointName { get; set; }
        public float? Value { get; set; }
        public int State { get; set; }
        public int OverflowWarning { get; set; }
        public int? LinkedId { get; set; }
        public bool IsTotal { get; set; }
        public bool IsPointTotal { get; set; }
        public bool IsTariffTotal { get; set; }
        public bool IsPointItem { get; set; }
        public bool IsTariffItem { get; set; }
        public bool IsValueItem { get; set; }
        public string ExtensionParameterName { get; set; }
        public int OrderIndex { get; set; }
    }
}
