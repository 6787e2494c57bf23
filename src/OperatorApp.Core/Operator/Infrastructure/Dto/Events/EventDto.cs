/*
 * Carries one event record: its id, the int point it belongs to, a description, an int code,
 * optional begin and end times and an optional duration in milliseconds.
 */
namespace Operator.Infrastructure.Dto.Events
{
    public class EventDto
    {
        public int Id { get; set; }

        public int PointId { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string EventDesc { get; set; }

        public int EventCode { get; set; }

        /// <summary>
        /// Время начала
        /// </summary>
        public System.DateTime? BeginDate { get; set; }

        /// <summary>
        /// Время окончания
        /// </summary>
        public System.DateTime? EndDate { get; set; }

        public long? DurationMs { get; set; }
    }
}
