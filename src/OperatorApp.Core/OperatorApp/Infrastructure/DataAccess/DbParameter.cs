/*
 * Key-value parameter row; DbParameterId becomes its primary key by EF Core convention.
 */
namespace OperatorApp.Infrastructure.DataAccess
{
    public class DbParameter
    {
        public int DbParameterId { get; set; }

        public string ParamKey { get; set; }

        public string ParamValue { get; set; }

    }
}
