/*
 * Gives the schema an identifier built from a string, turning it into an absolute URI at
 * construction.
 */
using System;
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class IdAttribute : SchemaAttributeBase
{
    public Uri Id { get; private set; }

    public IdAttribute(string id)
    {
        // A relative or unparseable id is appended to a fixed base address instead.
        if (!Uri.TryCreate(id, UriKind.Absolute, out var uri))
        {
            uri = new Uri("http://schemas.example/" + id);
        }
        Id = uri;
    }

    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        schema.Id = Id;
    }
}
