using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Optional;

namespace Velrilin.Attachments.Vista.Json
{
    /// <summary>
    /// Reads and writes Option&lt;T&gt; members through OptionJsonConverter, so a member absent
    /// from the JSON stays None, and a None member is left out when writing.
    /// </summary>
    public class OptionalContractResolver : DefaultContractResolver
    {
        public static readonly OptionalContractResolver Instance = new OptionalContractResolver();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            var type = property.PropertyType;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Option<>))
            {
                property.Converter = new OptionJsonConverter();
                var hasValue = type.GetProperty(nameof(Option<object>.HasValue));
                property.ShouldSerialize = owner => (bool)hasValue.GetValue(property.ValueProvider.GetValue(owner));
            }
            return property;
        }
    }
}
