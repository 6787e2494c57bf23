/*
 * One loss detail line: tree level, point, parameter id and names, description, numeric value and
 * int state.
 */
namespace Operator.Infrastructure.Dto.UnAccounted
{
    public class LossDetailData
    {
        public int Level { get; set; }
        public int PointId { get; set; }
        public string PointName { get; set; }
        public int ParamId { get; set; }
        public string Description { get; set; }
        public double Value { get; set; }
        public int State { get; set; }
        public string ParameterName { get; set; }
    }
}
