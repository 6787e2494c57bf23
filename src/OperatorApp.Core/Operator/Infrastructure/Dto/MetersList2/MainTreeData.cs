/*
 * Models a meter tree for display. MainTreeData holds the root MeterStruct list and point
 * parameters grouped under int keys. Each MeterStruct nests its children recursively and carries
 * its name, type, tariff count, status and free-form string properties.
 */
using System.Collections.Generic;

namespace Operator.Infrastructure.Dto.MetersList2
{
    public class MainTreeData
    {
        public List<MeterStruct> Tree { get; set; }
        public Dictionary<int, PointParam[]> GroupedPointParams { get; set; }
    }

    public class MeterStruct
    {
        public IList<MeterStruct> Children { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// ID_Point is nullable, so a node may have no point.
        /// </summary>
        public int? ID_Point { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public int TypeId { get; set; }
        public bool IsRef { get; set; }
        public string ToolTip { get; set; }
        public int TariffCount { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// id флагов из param_type, которые отображать / создавать в узле. Если список пуст – возвращать все.
        /// См. сторонний класс ParamListHelper
        /// </summary>
        public IList<int> Params { get; set; }

        /// <summary>
        /// This property is typed as CustomerMeterWithStatus, not as the MeterStatusInfo class
        /// declared below.
        /// </summary>
        public CustomerMeterWithStatus StatusInfo { get; set; }

        public Dictionary<string, string> Properties { get; set; }
    }

    public class MeterStatusInfo
    {
        public bool NeedVerification { get; set; }
        public bool TakenOffline { get; set; }
        public bool ManualInput { get; set; }
        public bool ValuesCanBeEntered { get; set; }
        public bool HasData { get; set; }
    }

    public class PointParam
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
