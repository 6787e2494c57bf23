/*
 * Reflection helpers that read DescriptionAttribute and DisplayAttribute metadata from enum
 * fields, and map a description string back to the enum value that carries it.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace OperatorApp.Core.Extensions;

public static class EnumExtension
{
    public static string? GetDescription(this Enum currentEnum)
    {
        List<object> attribList = currentEnum.GetType().GetField(currentEnum.ToString())!.GetCustomAttributes(typeof(DescriptionAttribute), false).ToList();
        // Only the first Description attribute is used; with none on the field, null is returned.
        return attribList.Any() ? (attribList.ElementAt(0) as DescriptionAttribute)?.Description : null;
    }
    // Reverse lookup
    public static T? GetValueFromDescription<T>(string description)
    {
        foreach (FieldInfo info in typeof(T).GetFields())
        {
            // The first field whose Description matches exactly and case-sensitively is returned;
            // with no match the method yields default(T).
            if (info.GetCustomAttribute<DescriptionAttribute>()?.Description != description)
            {
                continue;
            }

            return (T?)info.GetValue(null);
        }

        return default;
    }
    /// <summary>
    /// Display Names
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetDisplayName(this Enum enumValue)
    {
        // Finds the member named after the value and returns the Name from its Display attribute.
        return enumValue.GetType().GetMember(enumValue.ToString())
                        .First()
                        .GetCustomAttribute<DisplayAttribute>()
                        .GetName();
    }
}
