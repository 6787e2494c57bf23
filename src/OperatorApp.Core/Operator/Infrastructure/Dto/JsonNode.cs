namespace Operator.Infrastructure.Dto
{
    /// <inheritdoc />
    /// <summary>
    /// Node
    /// </summary>
    public class JsonNode : NodeDtoBase
    {
        /// <summary>
        /// Node path representation
        /// </summary>
        public string Path { get; set; }
    }
}
