/*
 * Captures a consumption query: a node, a date range, a grouping option and a GetYears flag. The
 * constructor takes every value and the setters are private, except GetYears, which has a public
 * setter and can still change after construction.
 */
using System;
using Operator.Infrastructure.Enums;

namespace Operator.Infrastructure.Dto
{
    public class AccountingDataRequest
    {
        public AccountingDataRequest(long nodeId, GroupBy groupBy, DateTime beginDate, DateTime endDate, bool getYears)
        {
            NodeId = nodeId;
            GroupBy = groupBy;
            EndDate = endDate;
            BeginDate = beginDate;
            GetYears = getYears;
        }
        //Узел запроса
        public long NodeId { get; private set; }
        //Дата начала
        public DateTime BeginDate { get; private set; }
        //Дата окончания
        public DateTime EndDate { get; private set; }
        //GroupBy - опция группировки(непоказательная/день/месяц/год/пользовательский/...)
        public GroupBy GroupBy { get; private set; }
        public bool GetYears { get; set; }
    }
}
