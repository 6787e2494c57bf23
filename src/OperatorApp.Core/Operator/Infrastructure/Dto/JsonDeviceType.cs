using Operator.Infrastructure.Enums;
using System.Collections.ObjectModel;

namespace Operator.Infrastructure.Dto
{
    /// <summary>
    /// Тип устройства
    /// </summary>
    public class JsonDeviceType
    {
        /// <summary>
        /// The collections are created here and have private setters, so callers always get one
        /// list and can only change its contents.
        /// </summary>
        public JsonDeviceType()
        {
            Attributes = new Collection<JsonDeviceProperty>();
            Bindings = new Collection<DtoChannelParameterBinding>();
        }

        /// <summary>
        /// Название типа устройства
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Сфера применения
        /// </summary>
        public UsageSpheres Sphere { get; set; }

        /// <summary>
        /// Идентификатор фирмы, которая создала тип устройства
        /// </summary>
        public long? VendorId { get; set; }

        /// <summary>
        /// Идентификатор типа устройства, в соответствии с которым задаётся вид интерфейса свойств устройства (параметров). 
        /// </summary>
        public long? BaseDeviceTypeId { get; set; }

        /// <summary>
        /// Идентификатор типа устройства который можно использовать в качестве родительского
        /// </summary>
        public long? AllowedNodeTypeId { get; set; }

        /// <summary>
        /// Идентификатор типа устройства
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Атрибуты (значения) устройства
        /// </summary>
        public Collection<JsonDeviceProperty> Attributes { get; private set; }

        /// <summary>
        /// Коллекция измеряемых каналов
        /// </summary>
        public Collection<DtoChannelParameterBinding> Bindings { get; private set; }

        /// <summary>
        /// Только для чтения привязки
        /// </summary>
        public bool BindingsReadOnly { get; set; }

        /// <summary>
        /// IsReadOnly is a separate flag from BindingsReadOnly.
        /// </summary>
        public bool IsReadOnly { get; set; }
    }
}
