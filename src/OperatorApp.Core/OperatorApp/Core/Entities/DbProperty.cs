/*
 * Name-value properties attached to meters and replacements, plus extensions that find a property
 * by its numeric type code.
 */
namespace OperatorApp.Core.Entities;

using System.Collections.Generic;
using System.Linq;

public class DbProperty
{
    public int Id { get; set; }
    public int ParentId { get; set; }
    public int PropertyType { get; set; }
    public string PropertyName { get; set; }
    public string PropertyValue { get; set; }
    public bool NeedShow { get; set; }
    public DbMeter dbMeter { get; set; }
    public DbMeterReplace dbMeterReplace { get; set; }
}

public static class PropertyExt
{
    /// <summary>
    /// Returns the value of the first property whose PropertyType equals the code, or null when
    /// there is none.
    /// </summary>
    public static string GetPropValue(this List<DbProperty> propList, PropertyTypeCodes code)
    {
        var prop = propList.FirstOrDefault(p => p.PropertyType == (int)code);
        return prop?.PropertyValue;
    }

    /// <summary>
    /// Updates the first property with this type code in place, keeping its existing name and
    /// parent; only when none exists is a new one added with the given name and parent id. Calling
    /// twice with the same code leaves a single entry holding the latest value.
    /// </summary>
    public static void SetPropValue(this List<DbProperty> propList, PropertyTypeCodes code, string name, string value, int parentId = 0)
    {
        var prop = propList.FirstOrDefault(p => p.PropertyType == (int)code);

        if (prop == null)
        {
            prop = new DbProperty
            {
                PropertyType = (int)code,
                PropertyName = name,
                ParentId = parentId
            };
            propList.Add(prop);
        }

        prop.PropertyValue = value;
    }
}
