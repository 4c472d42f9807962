/*
 * Adds a hidden flag set to true to the schema's extension data.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class HiddenAttribute : SchemaAttributeBase
{
    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        schema.ExtensionData.Add("hidden", true);
    }
}
