/*
 * Schema attribute that sets the JSON schema's maximum string length to the value given at
 * construction, whatever the member is.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class MaxLengthAttribute : SchemaAttributeBase
    {
        public int MaxLength { get; private set; }

        public MaxLengthAttribute(int maxLength)
        {
            MaxLength = maxLength;
        }

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            schema.MaximumLength = MaxLength;
        }
    }
}
