/*
 * Sets a schema's default value from a string given when the attribute is applied.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class DefaultAttribute : SchemaAttributeBase
{
    public string Default { set; get; }

    public DefaultAttribute(string defaultValue)
    {
        Default = defaultValue;
    }

    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        // Sets default
        if (!string.IsNullOrWhiteSpace(Default))
        {
            // A null, empty or whitespace-only value leaves any existing default untouched.
            schema.Default = Default;
        }
    }
}
