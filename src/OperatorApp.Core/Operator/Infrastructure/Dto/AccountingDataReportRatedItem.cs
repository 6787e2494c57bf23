/*
 * Describes one row of a rated accounting report. Each row holds start and end readings with their
 * data states and dates, a delta with its own state and warning flag, a consumption figure, and
 * the tariff number, name and info. Every property except Consumption has a protected setter, so
 * only this class or a subclass can fill them; Consumption can be set by any caller.
 */
using System;
using Operator.Infrastructure.Enums;

namespace Operator.Infrastructure.Dto
{
    public class AccountingDataReportRatedItem
    {

        public double? Consumption { get; set; }

        //-----------------------------
        // Relationship
        //-----------------------------

        public long ParentId { get; protected set; }

        //------------------------------
        // Report properties
        //------------------------------
        public string PointName { get; protected set; }


        public double? ValueStart { get; protected set; }
        public double? ValueEnd { get; protected set; }

        public DataStates StateStart { get; protected set; }
        public DataStates StateEnd { get; protected set; }


        public DateTime BeginDate { get; protected set; }
        public DateTime EndDate { get; protected set; }


        public double? Delta { get; protected set; }
        public DataStates StateDelta { get; protected set; }

        public bool WarningDelta { get; protected set; }

        //------------------------------
        // Tariff properties
        //------------------------------

        public long RateNumber { get; protected set; }
        public string RateName { get; protected set; }
        public string RateInfo { get; protected set; }
    }
}
