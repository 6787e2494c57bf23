namespace OperatorApp.Core.Utils;

/// <summary>
/// Represents an attribute that can be used to specify display details for an enumeration.
/// </summary>
[AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
public sealed class EnumDisplayAttribute : Attribute
{
    /// <summary>
    /// Primary resource
    /// </summary>
    public Type? ResourceType { get; set; }
        
    /// <summary>
    /// Alternative resource
    /// </summary>
    public Type? ResourceTypeAlternative { get; set; }
}
