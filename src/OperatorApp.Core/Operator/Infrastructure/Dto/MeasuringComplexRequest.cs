using System;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Query for a measuring scheme at one moment in time.
    /// </summary>
    public class MeasuringComplexRequest
    {
        //Id схемы
        public long NodeId { get; set; }

        //Общие данные? (курс валюты, дата последнего опроса)
        public bool OnlyGeneralData { get; set; }

        //расчетный момент
        public DateTime DateTime { get; set; }
    }
}
