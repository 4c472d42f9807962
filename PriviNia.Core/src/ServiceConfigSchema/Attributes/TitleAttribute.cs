/*
 * Schema attribute that sets the JSON schema's title to the text given at construction. The member
 * it decorates is never consulted.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class TitleAttribute : SchemaAttributeBase
    {
        public string Text { get; }

        public TitleAttribute(string title)
        {
            Text = title;
        }

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            schema.Title = Text;
        }
    }
}
