/*
 * One unaccounted-consumption record for a point parameter from DtFrom to DtTo, with Value,
 * ValueInPeriod, reason, document and input method. DocumentNumber may be null, while DocumentId
 * may not.
 */
using System;

namespace Operator.Infrastructure.Dto.UnAccounted
{
    public class UnAccountedDetailData
    {
        public int UnaccountedConsumptionId { get; set; }
        public int PointParamId { get; set; }
        public DateTime DtFrom { get; set; }
        public DateTime DtTo { get; set; }
        public float Value { get; set; }
        public float ValueInPeriod { get; set; }
        public int UnaccountedConsumptionReasonId { get; set; }
        public string Reason { get; set; }
        public int DocumentId { get; set; }
        public int? DocumentNumber { get; set; }
        public string InputMethod { get; set; }
    }
}
