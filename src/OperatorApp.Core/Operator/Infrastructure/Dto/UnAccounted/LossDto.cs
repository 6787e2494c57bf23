/*
 * A loss report: one UnAccountedHeader with its list of loss detail lines.
 */
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.UnAccounted
{
    public class LossDto
    {
        public UnAccountedHeader Header { get; set; }
        public List<LossDetailData> DetailData { get; set; }
    }
}
