/*
 * Adds an empty property schema named InternalOnly to the schema, only if no property of that name
 * exists yet.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class InternalOnlyAttribute : SchemaAttributeBase
{
    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        if (!schema.Properties.ContainsKey("InternalOnly"))
            schema.Properties.Add("InternalOnly", new JSchema());
    }
}
