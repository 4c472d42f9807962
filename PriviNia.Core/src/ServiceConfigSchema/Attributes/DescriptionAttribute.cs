/*
 * Schema attribute that sets the JSON schema's description to the text given at construction. The
 * member it decorates plays no part.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class DescriptionAttribute : SchemaAttributeBase
    {
        public string Text { get; }

        public DescriptionAttribute(string description)
        {
            Text = description;
        }

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            schema.Description = Text;
        }
    }
}
