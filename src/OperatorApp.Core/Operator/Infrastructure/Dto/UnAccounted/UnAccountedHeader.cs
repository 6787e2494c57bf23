/*
 * Report header: point and parameter names, the date range, and the result rows shown under it.
 */
using System;
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.UnAccounted
{
    public class UnAccountedHeader
    {
        public string PointName { get; set; }
        public string HeaderParameterName { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public List<UnAccountedResultData> ResultData { get; set; }
    }
}
