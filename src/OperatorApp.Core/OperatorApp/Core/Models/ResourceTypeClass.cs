/*
 * Plain data pair: a numeric code and its display name.
 */
namespace OperatorApp.Core.Models
{
    // справочник типов ресурсов (FilesResource.ResourcesReference)
    public class ResourceTypeClass
    {
        public int Code { get; set; }

        public string Name { get; set; }
    }
}
