/*
 * Extension helpers that turn enum values into display text taken from resource files. An enum
 * marked with EnumDisplayAttribute names a resource class, a ResourceManager for it is created
 * once and cached, and the text is looked up under the enum type name joined to the member name.
 * Enums without the attribute fall back to ToString. The dictionary helpers run the same lookup
 * over every value returned by GetValues. Every public entry point rejects a non-enum type
 * argument with an ArgumentException, because the struct constraint alone allows any value type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Operator.Infrastructure.Utils
{
    public static class EnumDescriptor
    {
        /// <summary>
        ///     Returns the display string based on an enum.
        /// </summary>
        public static string GetDisplayString<TEnumType>(this TEnumType selectedValue, bool alternativeDescription = false)
            where TEnumType : struct
        {
            TypeInfo type = typeof(TEnumType).GetTypeInfo();

            if (!type.IsEnum)
            {
                throw new ArgumentException("not an enum");
            }

            EnumDisplayAttribute displayAttribute
                = type.GetCustomAttribute<EnumDisplayAttribute>();

            if (displayAttribute == null)
            {
                // Without the attribute the result is the member name, or the number if the value
                // has no member.
                return selectedValue.ToString();
            }

            // The alternative flag chooses a second resource class, so the same enum can have two
            // sets of texts.
            Type resourceType
                = alternativeDescription
                    ? displayAttribute.ResourceTypeAlternative
                    : displayAttribute.ResourceType;

            if (resourceType == null)
            {
                throw new ArgumentException("no resource manager specified", "selectedValue");
            }

            return GetResourceString<TEnumType>(resourceType, type, selectedValue);
        }

        /// <summary>
        ///     Returns the display string based on an enum.
        /// </summary>
        public static string GetDisplayString<TEnumType>(
            this TEnumType? selectedValue,
            bool alternativeDescription = false)
            where TEnumType : struct
        {
            // A null value yields null; otherwise the non-nullable overload does the lookup.
            return selectedValue?.GetDisplayString(alternativeDescription);
        }

        /// <summary>
        ///     Returns the supplied resource for the enum type.
        /// </summary>
        public static string GetDisplayString<TEnumType>(
            TEnumType selectedValue,
            ResourceManager resourceManager)
            where TEnumType : struct
        {
            TypeInfo type = typeof(TEnumType).GetTypeInfo();

            if (!type.IsEnum)
            {
                throw new ArgumentException("not an enum");
            }

            return GetDisplayStringInternal(type, selectedValue, resourceManager);
        }

        public static IDictionary<TEnumType, string> GetEnumDisplayStrings<TEnumType>(
            bool alternativeDescription = false)
            where TEnumType : struct
        {
            return GetValues<TEnumType>().ToDictionary(
                enumValue => enumValue,
                enumValue => enumValue.GetDisplayString(alternativeDescription));
        }

        public static IDictionary<TEnumType, string> GetEnumDisplayStrings<TEnumType>(TEnumType defaultValue)
            where TEnumType : struct
        {
            // Leaves out the given value and always uses the primary texts.
            return GetValues<TEnumType>()
                .Where(enumValue => !enumValue.Equals(defaultValue))
                .ToDictionary(
                    enumValue => enumValue,
                    enumValue => enumValue.GetDisplayString());
        }

        public static IEnumerable<TEnumType> GetValues<TEnumType>()
            where TEnumType : struct
        {
            TypeInfo type = typeof(TEnumType).GetTypeInfo();

            if (!type.IsEnum)
            {
                throw new ArgumentException("not an enum");
            }

            return Enum.GetValues(type.AsType()).Cast<TEnumType>();
        }

        static string GetDisplayStringInternal<TEnumType>(
            TypeInfo enumType,
            TEnumType value,
            ResourceManager resourceManager)
            where TEnumType : struct
        {
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }

            // For an enum Color and value Red the key is "ColorRed"; a value with no named member
            // gives a null name, so the key is just "Color".
            string resourceKey = enumType.Name + Enum.GetName(enumType.AsType(), value);

            return resourceManager.GetString(resourceKey);
        }

        static string GetResourceString<TEnumType>(
            Type resourceType,
            TypeInfo enumType,
            TEnumType value)
            where TEnumType : struct
        {
            return GetDisplayStringInternal(enumType, value, GetResourceManager(resourceType));
        }

        static ResourceManager GetResourceManager(Type resourceType)
        {
            // A manager is created on the first request for a resource type and then reused by
            // later calls, including concurrent ones.
            return ResourceManagers.GetOrAdd(resourceType, CreateResourceManager);
        }

        static ResourceManager CreateResourceManager(Type resourceType)
        {
            return new ResourceManager(resourceType);
        }

        static readonly ConcurrentDictionary<Type, ResourceManager>
            ResourceManagers = new ConcurrentDictionary<Type, ResourceManager>();
    }
}
