/*
 * Helpers for reshaping Newtonsoft JSON. Two of them return a trimmed copy of a string-valued
 * property, and Flatten collapses nested objects into one level.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ExtensionMethods
{
    public static class JPropertyExtensions
    {
        /// <summary>
        /// Only string values are trimmed, and TrimEnd strips any trailing whitespace, including
        /// tabs and line breaks. The result is a new JProperty, so the original stays in its parent
        /// until the caller replaces it.
        /// </summary>
        public static JProperty TrimTrailingWhiteSpace(this JProperty property)
        {
            var value = property.Value.Type == JTokenType.String ? property.Value.Value<string>() : null;
            if (value != null)
                return new JProperty(property.Name, value.TrimEnd());
            return property;
        }

        /// <summary>
        /// Unlike TrimTrailingWhiteSpace, this removes only trailing space characters, so "ab \t"
        /// keeps its tab.
        /// </summary>
        public static JProperty TrimTrailingSpaceOnly(this JProperty property)
        {
            var value = property.Value.Value<string>();
            if (value != null)
                return new JProperty(property.Name, value.TrimEnd(' '));
            return property;
        }

        /// <summary>
        /// Nested objects, and arrays made only of objects, are merged into the top level under
        /// their own property names, and the parent names are dropped. For
        /// {"a":1,"b":{"c":2},"d":[{"e":3}]} the result is {"a":1,"c":2,"e":3}. An empty array
        /// counts as all objects and so disappears. JObject.Add throws if two levels share a
        /// property name.
        /// </summary>
        public static JObject Flatten(JObject raw)
        {
            var output = new JObject();

            foreach (var property in raw.Properties())
            {
                if (property.Value.Type == JTokenType.Object)
                    Merge(output, Flatten((JObject)property.Value));
                else if (property.Value.Type == JTokenType.Array && property.Value.All(o => o.Type == JTokenType.Object))
                    AddMany(
                        output,
                        property.Value.Select(o =>
                            Flatten((JObject)o)));
                else
                    output.Add(property.Name, property.Value);
            }
            return output;
        }

        private static void Merge(JObject target, JObject newObj)
        {
            foreach (var property in newObj.Properties())
                target.Add(property.Name, property.Value);
        }

        private static void AddMany(JObject target, IEnumerable<JObject> newObjs)
        {
            foreach (var obj in newObjs)
                Merge(target, obj);
        }
    }
}
