/*
 * Configuration row of a string key and value; DbConfigId becomes its primary key by EF Core
 * convention.
 */
namespace OperatorApp.Infrastructure.DataAccess
{
    public class DbConfig
    {
        public int DbConfigId { get; set; }

        public string ParamKey { get; set; }

        public string ParamValueStr { get; set; }

    }
}
