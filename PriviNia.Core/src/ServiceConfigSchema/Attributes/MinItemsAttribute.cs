/*
 * Schema attribute that sets the schema's minimum array item count to its constructor value. The
 * member passed in is never consulted.
 */
using System.Reflection;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class MinItemsAttribute : SchemaAttributeBase
    {
        public int MinItems { get; private set; }

        public MinItemsAttribute(int minItems)
        {
            this.MinItems = minItems;
        }

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            schema.MinimumItems = MinItems;
        }
    }
}
