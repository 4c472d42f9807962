/*
 * Converts Option<T> values by reflection, since T is known only at run time. Reading deserializes
 * the inner value and wraps it with Option.Some<T>; writing unwraps it through ValueOrNull and
 * serializes the result.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Optional;
using Optional.Unsafe;

namespace Velrilin.Attachments.Vista.Json
{
    /// <summary>
    /// Reads and writes Optional's Option&lt;T&gt;: a property present in the JSON (even as null)
    /// becomes Some(value), an absent one stays None. None is written as null.
    /// </summary>
    public class OptionJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) =>
            objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Option<>);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var valueType = objectType.GetGenericArguments()[0];
            var value = serializer.Deserialize(reader, valueType);
            // The filter on one generic argument picks Some<T>, and Single throws unless exactly
            // one method matches.
            var some = typeof(Option).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(m => m.Name == nameof(Option.Some) && m.GetGenericArguments().Length == 1)
                .MakeGenericMethod(valueType);
            return some.Invoke(null, new[] { value });
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var valueType = value.GetType().GetGenericArguments()[0];
            // ValueOrNull is generic, so it is closed over the runtime T and invoked with the
            // option boxed as object.
            var inner = typeof(OptionJsonConverter).GetMethod(nameof(ValueOrNull), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(valueType).Invoke(null, new[] { value });
            serializer.Serialize(writer, inner);
        }

        /// <summary>
        /// ValueOrFailure is only reached when HasValue is true.
        /// </summary>
        private static object ValueOrNull<T>(Option<T> option) => option.HasValue ? option.ValueOrFailure() : (object)null;
    }
}
