/*
 * Pairs a meter's load state with the numbers of the relays that are turned off.
 */
using System.Collections.Generic;
using Operator.Infrastructure.Enums;

namespace Operator.Infrastructure.Dto
{
    public class MeterLoadStateDescription
    {
        public MeterLoadState State { get; set; }
        public ICollection<int> TurnedOffRelayNumbers { get; set; }

        public MeterLoadStateDescription() { }
    }
}
