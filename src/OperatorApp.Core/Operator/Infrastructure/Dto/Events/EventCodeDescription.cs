/*
 * Carries an event code's description text, its importance level and its category id.
 */
namespace Operator.Infrastructure.Dto.Events
{
    public class EventCodeDescription
    {
        public string Description { get; set; }
        public int Importance { get; set; }
        public int CategoryId { get; set; }
    }
}
