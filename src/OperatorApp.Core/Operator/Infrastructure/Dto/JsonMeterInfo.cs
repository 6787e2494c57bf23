namespace Operator.Infrastructure.Dto
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A tree node that also carries meter details. Only members with [DataMember] are included by
    /// the DataContract serializer.
    /// </summary>
    [DataContract]
    public class JsonMeterInfo : JsonOptimizedTreeNode
    {
        /// <summary>
        /// Заводской номер
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Тип (Наименование)
        /// </summary>
        [DataMember]
        public string MeterType { get; set; }

        /// <summary>
        /// Ссылка на фото
        /// </summary>
        [DataMember]
        public string PictureUrl { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [DataMember]
        public string Address { get; set; }

        /// <summary>
        /// Выбранный набор тарифных зон
        /// </summary>
        [DataMember]
        public string TariffSetName { get; set; }

        /// <summary>
        /// Идентификатор Выбранного тарифного набора
        /// </summary>
        [DataMember]
        public long TariffSetId { get; set; }

        /// <summary>
        /// Признак/ состоит в договоре энергоснабжения
        /// </summary>
        [DataMember]
        public bool HasSupplyPoint { get; set; }

        /// <summary>
        /// Name of the customer for this meter.
        /// </summary>
        [DataMember]
        public string CustomerName { get; set; }
    }
}
