/*
 * Lets Json.NET fill properties during deserialization through setters that are not public.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Operator.Infrastructure.Utils
{
    public class ImmutableContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(
            MemberInfo member, 
            MemberSerialization memberSerialization)
        {
            JsonProperty jsonProperty = base.CreateProperty(member, memberSerialization);

            // The base resolver marks properties whose setter is not public as read-only. Any
            // setter, including a private one, makes the property writable again; get-only
            // properties stay read-only.
            if (!jsonProperty.Writable)
            {
                if (member is PropertyInfo propertyInfo)
                {
                    bool hasPrivateSetter = propertyInfo.SetMethod != null;
                    jsonProperty.Writable = hasPrivateSetter;
                }
            }
            return jsonProperty;
        }
    } 
}
