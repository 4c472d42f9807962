/*
 * Abstract schema attribute whose subclasses supply data through GetData. SetSchema works out the
 * member's type and calls GetData once per invocation.
 */
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public abstract class SchemaDataAttributeBase : SchemaAttributeBase
    {
        protected SchemaDataAttributeBase()
        {

        }

        public abstract object GetData();

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            var memberType = memberInfo.UnderlyingType();
            // A null result from GetData makes the GetType call on the next line throw.
            var data = GetData();
            var type = data.GetType();
            var dataList = data as IEnumerable;
        }
    }
}
