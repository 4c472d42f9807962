// Stand-in for Json.NET Schema's JSchema and JSchemaType (namespace Newtonsoft.Json.Schema), which
// the registry serves only under AGPL/paid terms: the members PriviNia.Core sets, and ToString()
// writing the schema as JSON (draft keywords), as the real JSchema does.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Newtonsoft.Json.Schema
{
    [Flags]
    public enum JSchemaType
    {
        None = 0,
        String = 1,
        Number = 2,
        Integer = 4,
        Boolean = 8,
        Object = 16,
        Array = 32,
        Null = 64
    }

    /// <summary>
    /// This stub holds only a few keywords and validates nothing. The library's JSchema also has
    /// members such as Maximum, Pattern, AllOf and AdditionalProperties, which this stub can
    /// neither hold nor write.
    /// </summary>
    public class JSchema
    {
        public Uri Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public JSchemaType? Type { get; set; }
        public string Format { get; set; }
        public JToken Default { get; set; }
        public double? Minimum { get; set; }
        public long? MaximumLength { get; set; }
        public long? MinimumItems { get; set; }
        public IList<JToken> Enum { get; } = new List<JToken>();
        public IList<JSchema> Items { get; } = new List<JSchema>();
        public IDictionary<string, JSchema> Properties { get; } = new Dictionary<string, JSchema>();
        public IList<string> Required { get; } = new List<string>();
        public IDictionary<string, JToken> ExtensionData { get; } = new Dictionary<string, JToken>();

        public JObject ToJObject()
        {
            var o = new JObject();
            if (Id != null) o["id"] = Id.OriginalString;
            if (Title != null) o["title"] = Title;
            if (Description != null) o["description"] = Description;
            if (Type != null)
            {
                var names = System.Enum.GetValues(typeof(JSchemaType)).Cast<JSchemaType>()
                    .Where(t => t != JSchemaType.None && Type.Value.HasFlag(t))
                    .Select(t => t.ToString().ToLowerInvariant()).ToList();
                o["type"] = names.Count == 1 ? (JToken) names[0] : new JArray(names);
            }
            if (Format != null) o["format"] = Format;
            if (Default != null) o["default"] = Default;
            if (Minimum != null) o["minimum"] = Minimum;
            if (MaximumLength != null) o["maxLength"] = MaximumLength;
            if (MinimumItems != null) o["minItems"] = MinimumItems;
            if (Enum.Count > 0) o["enum"] = new JArray(Enum);
            if (Items.Count == 1) o["items"] = Items[0].ToJObject();
            else if (Items.Count > 1) o["items"] = new JArray(Items.Select(i => i.ToJObject()));
            if (Properties.Count > 0) o["properties"] = new JObject(Properties.Select(p => new JProperty(p.Key, p.Value.ToJObject())));
            if (Required.Count > 0) o["required"] = new JArray(Required);
            foreach (var extension in ExtensionData) o[extension.Key] = extension.Value;
            return o;
        }

        public override string ToString() => ToJObject().ToString(Formatting.Indented);
    }
}
