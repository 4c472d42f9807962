/*
 * Abstract attribute base: each subclass writes its constraint into the JSON schema it is given
 * for a member.
 */
using Newtonsoft.Json.Schema;
using System;
using System.Reflection;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public abstract class SchemaAttributeBase : Attribute
    {
        protected SchemaAttributeBase()
        {

        }

        public abstract void SetSchema(JSchema schema, MemberInfo memberInfo);
    }
}
