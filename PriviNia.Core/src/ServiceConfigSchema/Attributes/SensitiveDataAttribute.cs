/*
 * Marks the schema write-only by adding a true writeOnly entry to its extension data.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class SensitiveDataAttribute : SchemaAttributeBase
{
    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        schema.ExtensionData.Add("writeOnly", true);
    }
}
