using System.Collections.Generic;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Registry card for a device node.
    /// </summary>
    public class DeviceRegistryModel
    {
        public DeviceRegistryModel()
        {
        }

        /// <summary>
        /// Device installation place/ nodePath/ id
        /// </summary>
        public JsonDeviceInstallPlace[] InstallPlaces { get; set; }

        /// <summary>
        /// Device image url
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Null when there is nothing to report.
        /// </summary>
        public DeviceRegistryError Error { get; set; }

        /// <summary>
        /// Properties in matrix
        /// </summary>
        public DeviceRegistryModelProperties Node { get; set; }

        /// <summary>
        /// Available parameters in current node.
        /// </summary>
        public IEnumerable<long> AvailableParameterTypeIds { get; set; }

        /// <summary>
        /// &NodeCaption;"MAGNIT-M.1G"
        /// Мощность активная (мгн.знач.):(Л42Ц) 0.4
        /// 27.10.2020 16:11:15: -53.33166 кВт
        /// Энергия активная:(Л42+) 0.4
        /// @PeriodFirst: 00:00:00.000 01.07.2023:19348.33004 кВт*ч       
        /// @PeriodSecond: 00:00:00.000 01.09.2023:19388.07975 кВт*ч"
        /// </summary>
        public Dictionary<string, IEnumerable<JsonDeviceParameter>> ParameterDetailData { get; set; }

        /// <summary> 
        /// Integer portion
        /// Получает или устанавливает максимальное число знаков целой части показаний.
        /// </summary>
        public int IntegerPlaces { get; set; }

        /// <summary> 
        /// Fraction portion
        /// Получает или устанавливает максимальное число знаков дробной части показаний.
        /// </summary>
        public int FractionalPlaces { get; set; }

        /// <summary>
        /// Null when no module is linked.
        /// </summary>
        public long? ModuleId { get; set; }

        public bool IsPlcChangeable { get; set; }

        /// <summary>
        /// Current Plc address
        /// </summary>
        public int CurrentPlcAddress { get; set; }

        /// <summary>
        /// Признак, является ли элемент счетчиком.
        /// </summary>
        public bool IsMeter { get; set; }

        /// <summary>
        /// Параметры подключения
        /// </summary>
        public MeterConnectionInfo ConnectionInfo { get; set; }

        public string ReferredPath { get; set; }

        /// <summary>
        /// Equipment details grouped by section, then by name and value.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EquipmentInformation { get; set; }
    }
}
