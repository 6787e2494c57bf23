/*
 * Wraps a single integer read-state code for a meter.
 */
namespace Operator.Infrastructure.Models
{
    public class MeterReadState
    {
        public int ReadCurrentState { get; set; }
    }
}
