/*
 * One named property value tied to a meter through MeterId, with a NeedShow flag; the
 * parameterless constructor sets nothing.
 */
namespace OperatorApp.Infrastructure.DataAccess
{
    public class DbProperties
    {
        public int DbPropertiesId { get; set; }

        public int MeterId { get; set; }

        public string PropertiesName { get; set; }

        public string PropertiesValue { get; set; }

        public bool NeedShow { get; set; }

        public DbProperties()
        {

        }

    }
}
