/*
 * Marks an enum with the resource classes EnumDescriptor reads its display texts from.
 */
using System;

namespace Operator.Infrastructure.Utils
{
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class EnumDisplayAttribute : Attribute
    {
        public Type ResourceType { get; set; }

        public Type ResourceTypeAlternative { get; set; }
    }
}
