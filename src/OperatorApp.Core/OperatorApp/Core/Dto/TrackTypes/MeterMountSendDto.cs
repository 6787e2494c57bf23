/*
 * Builds the outgoing record for a meter replacement from a DbMeterReplace. The status and access
 * flags come from the removed meter, and the comment is prefixed with access-denied notes. The
 * dates and ResultState depend on how far the replacement got. Values keeps only the rows that
 * have an old reading.
 */
using Operator.Infrastructure.Dto.TrackTypes;
using OperatorApp.Core.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OperatorApp.Core.Dto.TrackTypes
{
    public class MeterMountSendDto : MeterSendDtoBase
    {
        public int MeterDataState { get; set; }
        public DateTime? DismountDT { get; set; }
        public DateTime? MountDT { get; set; }
        public ICollection<TrackValueMountSendDto> Values { get; set; }
        public MeterMountSendDto(DbMeterReplace meter)
        {
            this.Id = meter.MeterId;
            // MeterStatus true means faulty here ("ПУ неисправен"): true gives 1 (faulty), false
            // gives 0 (working), matching the 0/1 meaning of IsValid.
            this.IsValid = Convert.ToInt32(meter.MeterRemove.MeterStatus);
            this.IsDamaged = Convert.ToInt32(false);
            this.IsSealDamaged = Convert.ToInt32(meter.MeterRemove.SealStatus);

            this.AccessDeniedCustomer = meter.MeterRemove.AccessDeniedCustomer;
            this.AccessDeniedObjective = meter.MeterRemove.AccessDeniedObjective;
            this.MeterDataState = meter.ReadDataStep;

            // Example: with both access flags set and a meter comment of "x", the result is "Нет
            // доступа по вине потребителя; Нет доступа по другим причинам; x".
            this.Comment = (this.AccessDeniedCustomer ? "Нет доступа по вине потребителя; " : string.Empty) + (this.AccessDeniedObjective ? "Нет доступа по другим причинам; " : string.Empty) + meter.Comment;




            // A completed replacement sends both dates with ResultState 1. Otherwise, a completed
            // removal sends only the dismount date, also with 1. An unfinished removal sends no
            // dates and reports 2 when the customer denied access, else 3 for other denied access,
            // else 10. Customer denial is checked first, so it wins when both flags are set.
            if (meter.Completed)
            {
                ResultState = 1;
                this.DismountDT = meter.DisMountDT;
                this.MountDT = meter.MountDT;
            }
            else
            {
                if (meter.MeterRemove.Completed)
                {
                    this.DismountDT = meter.DisMountDT;
                    ResultState = 1;
                }
                else
                {
                    this.DismountDT = null;
                    if (this.AccessDeniedCustomer)
                    {
                        ResultState = 2;
                    }
                    else
                    {
                        if (this.AccessDeniedObjective)
                        {
                            ResultState = 3;
                        }
                        else
                        {
                            ResultState = 10;
                        }
                    }
                }
                this.MountDT = null;
            }
            // Rows without OldMeterValue are dropped, and a missing NewMeterValue is sent as 0.
            this.Values = meter.Values.Where(d => d.OldMeterValue.HasValue).Select(d => new TrackValueMountSendDto() { ParamId = d.ParamCode, TariffNumber = d.TariffNumber, DisMountValue = d.OldMeterValue ?? 0, MountValue = d.NewMeterValue ?? 0 }).ToList();
        }

    }
}
