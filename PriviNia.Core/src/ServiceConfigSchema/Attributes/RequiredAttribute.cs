/*
 * Schema attribute that adds the decorated member's own name to the required list of the schema it
 * is given.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class RequiredAttribute : SchemaAttributeBase
    {
        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            schema.Required.Add(memberInfo.Name);
        }
    }
}
