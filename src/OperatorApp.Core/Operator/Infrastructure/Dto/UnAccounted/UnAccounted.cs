/*
 * An unaccounted-consumption report: the shared header plus its list of detail records.
 */
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.UnAccounted
{
    public class UnAccounted
    {
        public UnAccountedHeader Header { get; set; }
        public List<UnAccountedDetailData> DetailData { get; set; }
    }
}
