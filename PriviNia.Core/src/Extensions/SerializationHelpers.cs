using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;


namespace PriviNia.Core.Extensions
{
    public static class SerializationHelpers
    {

        /// <summary>
        /// A null source returns null, which the cast turns into default only for reference or
        /// nullable types and makes throw for non-nullable value types.
        /// </summary>
        public static T Deserialize<T>(this object source)
        {
            return (T)Deserialize(source, typeof(T));
        }

        public static object Deserialize(this object source, Type type)
        {
            if (source == null)
            {
                return null;
            }

            // If the value has the same type as the type we're trying to deserialize it to, just return it.
            if (source.GetType().Is(type))
            {
                // Convert.ChangeType fails for types that do not implement IConvertible, so the
                // source is then returned unchanged.
                try
                {
                    return Convert.ChangeType(source, type);
                }
                catch
                {
                    return source;
                }
            }

            // If the value is a JToken, call ToObject
            if (source is JToken)
            {
                return ((JToken)source).ToObject(type);
            }

            // If the value is a string, try to parse a JToken out of it and call ToObject
            if (source is string)
            {
                // A string that is not JSON falls through to the plain ChangeType attempt below.
                try
                {
                    // The parse result goes unused; the call acts only as a JSON check that throws
                    // early.
                    var jToken = JToken.Parse((string)source);
                    return JsonConvert.DeserializeObject((string)source, type);
                }
                catch (JsonReaderException)
                {
                }
            }

            // Just try to convert it (won't work for objects/JSON)
            try
            {
                return Convert.ChangeType(source, type);
            }
            catch (Exception) { }

            // Reached only when every conversion path has failed.
            throw new NotImplementedException("Only a JSON deserializer has been registered");
        }
    }
}
