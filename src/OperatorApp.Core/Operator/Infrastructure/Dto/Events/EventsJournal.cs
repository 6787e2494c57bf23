/*
 * Bundles a set of EventDto rows with lookups keyed by int, the same type as EventDto.PointId and
 * EventCode, plus a sequence of date bounds and a cut-off flag.
 */
using System;
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.Events
{
    public class EventsJournal
    {
        public IEnumerable<EventDto> rows { get; set; }

        public Dictionary<int, string> pointNames { get; set; }

        public Dictionary<int, EventCodeDescription> eventCodeDescriptions { get; set; }

        public IEnumerable<DateTime> dateBounds { get; set; }

        public bool datasetCutOff { get; set; }
    }
}
