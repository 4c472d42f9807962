/*
 * Schema attribute that sets the schema's numeric minimum to a whole number given at construction.
 * The member argument has no effect on the result.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class MinimumAttribute : SchemaAttributeBase
    {
        public int Minimum { get; private set; }

        public MinimumAttribute(int minimum)
        {
            Minimum = minimum;
        }

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            schema.Minimum = Minimum;
        }
    }
}
