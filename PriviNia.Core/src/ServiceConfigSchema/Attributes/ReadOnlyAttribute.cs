/*
 * Marks the schema read-only through its extension data when constructed with true.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class ReadOnlyAttribute : SchemaAttributeBase
{
    public bool Readonly { set; get; }

    public ReadOnlyAttribute(bool readOnly)
    {
        Readonly = readOnly;
    }

    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        // Sets readonly
        if (Readonly)
        {
            // With false nothing is added, so the key is absent rather than false.
            schema.ExtensionData.Add("readOnly", Readonly);
        }
    }
}
