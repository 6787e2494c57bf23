namespace Operator.Infrastructure.Dto
{
    using Enums;

    /// <summary>
    /// DTO property for device attributes
    /// </summary>
    public class JsonDeviceProperty
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JsonDeviceProperty()
        {
            // Every property starts at ImportanceLevel.None until it is set.
            State = ImportanceLevel.None;
        }

        /// <summary>
        /// For more conveniences there is two value props, first for string type, second as value for edit combo
        /// </summary>
        public double? ValueAsFloat { get; set; }
        
        /// <summary>
        /// For more conveniences there is two value props, first for string type, second as value for edit combo
        /// </summary>
        public string ValueAsString { get; set; }
        
        /// <summary>
        /// ValueId for combobox
        /// </summary>
        public long? ValueId { get; set; }
        
        /// <summary>
        /// A string id, which is different from NodeId.
        /// </summary>
        public string Id { get; set; }
        
        public string DisplayName { get; set; }

        public string Description { get; set; }
        
        public string ShortName { get; set; }
        /// <summary>
        /// Any object is allowed; how it serializes depends on its runtime type.
        /// </summary>
        public object DisplayValue { get; set; }
        
        public bool ClassAttribute { get; set; }
        
        public ImportanceLevel State { get; set; }

        public int? InputType { get; set; }
        
        /// <summary>
        /// Node id in parameters tree
        /// </summary>
        public long NodeId { get; set; }
    }
}
