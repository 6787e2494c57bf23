/*
 * Holds one named meter property for display, copying its name and value from a database property;
 * the constructor leaves both ids and NeedShow at their defaults.
 */
using OperatorApp.Core.Entities;

namespace OperatorApp.Core.Models
{
    public class TrackProperty
    {
        public int TrackPropertyId { get; set; }

        public int MeterId { get; set; }

        public string PropertyName { get; set; }

        public string PropertyValue { get; set; }

        public bool NeedShow { get; set; }

        public TrackProperty(DbProperty property)
        {
            PropertyName = property.PropertyName;
            PropertyValue = property.PropertyValue;
        }
    }
}
