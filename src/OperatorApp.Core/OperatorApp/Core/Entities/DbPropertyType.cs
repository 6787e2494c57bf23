namespace OperatorApp.Core.Entities;

/// <summary>
/// Kinds of stored properties (DbProperty.PropertyType).
/// </summary>
public static class DbPropertyType
{
    public const int CommonProp = 1;
}
