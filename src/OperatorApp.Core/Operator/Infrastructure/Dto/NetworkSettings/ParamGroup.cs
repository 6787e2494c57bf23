/*
 * One parameter group. Its three dates are long numbers rather than DateTime, and it has an
 * uncertainty flag.
 */
namespace Operator.Infrastructure.Dto.NetworkSettings
{
    public class ParamGroup
    {
        public long Date { get; set; }
        public long BeginDate { get; set; }
        public long EndDate { get; set; }
        public bool HasUncertainValues { get; set; }
    }
}
