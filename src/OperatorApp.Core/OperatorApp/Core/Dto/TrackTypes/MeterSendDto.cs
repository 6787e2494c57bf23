/*
 * Builds the outgoing record for one polled meter from a DbMeter. It copies the status and access
 * flags and prefixes the comment with access-denied notes, the same way the mount DTO does. It
 * keeps only tariff values that have both a value and a date.
 */
using Operator.Infrastructure.Dto.TrackTypes;
using OperatorApp.Core.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OperatorApp.Core.Dto.TrackTypes
{
    public class MeterSendDto : MeterSendDtoBase
    {
        public ICollection<TrackValuesSendDto> Values { get; set; }
        /// <summary>
        /// Leaves every property at its base default and leaves Values null.
        /// </summary>
        public MeterSendDto() : base()
        {

        }
        public MeterSendDto(DbMeter meter)
        {
            this.Id = meter.MeterId;
            // As in the mount DTO: MeterStatus true ("ПУ неисправен") is sent as 1 (faulty).
            this.IsValid = Convert.ToInt32(meter.MeterStatus);
            this.IsDamaged = Convert.ToInt32(false);
            this.IsSealDamaged = Convert.ToInt32(meter.SealStatus);
            this.AccessDeniedCustomer = meter.AccessDeniedCustomer;
            this.AccessDeniedObjective = meter.AccessDeniedObjective;
            this.Comment = (meter.AccessDeniedCustomer ? "Нет доступа по вине потребителя; " : string.Empty) + (meter.AccessDeniedObjective ? "Нет доступа по другим причинам; " : string.Empty) + meter.Comment;
            // When TariffValues is null, Values stays null instead of becoming an empty list.
            this.Values = meter.TariffValues?.Where(d => d.Value.HasValue && d.DateValue != null)
                .Select(d => new TrackValuesSendDto() { ParamId = d.ParamCode, TariffNumber = d.TariffNumber, Date = d.DateValue, Value = d.Value ?? 0, IDUnits = d.IdUnits }).ToList();
        }
    }
}
