/*
 * The state of one relay: load state code, number, name and an optional timestamp.
 */
using System;

namespace Operator.Infrastructure.Dto
{
    public class RelayLoadStateDescription
    {
        public int LoadState { get; set; }
        public int RelayNumber { get; set; }
        public string RelayName { get; set; }
        public DateTime? Timestamp { get; set; }
    }
}
