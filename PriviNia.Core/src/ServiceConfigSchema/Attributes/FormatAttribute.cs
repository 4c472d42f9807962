/*
 * Copies a format string onto the schema when the attribute is applied to a member or type.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

public class FormatAttribute : SchemaAttributeBase
{
    public string Format { set; get; }

    public FormatAttribute(string format)
    {
        Format = format;
    }

    public override void SetSchema(JSchema schema, MemberInfo memberInfo)
    {
        // Sets format
        if (!string.IsNullOrWhiteSpace(Format))
        {
            // A blank value keeps the current format, such as the date format that SetType gives
            // DateTime.
            schema.Format = Format;
        }
    }
}
