/*
 * Schema attribute holding a fixed list of allowed string values, given directly or taken from a
 * type. It writes them into a JSON schema as enum constraints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema.Attributes
{
    public class ItemsAttribute : SchemaAttributeBase
    {
        public string[] AvailableItems { get; protected set; }

        public ItemsAttribute(params string[] items)
        {
            AvailableItems = items;
        }

        /// <summary>
        /// An enum type adds one value per member, mapped through SchemaGenerator. Any other type
        /// adds the names of its own public instance properties of primitive, decimal or string
        /// type, not inherited ones. Either list is sorted with the default string comparer.
        /// </summary>
        public ItemsAttribute(Type type)
        {
            var items = new List<string>();
            if (type.IsEnum)
            {
                foreach (var enumType in Enum.GetValues(type))
                    items.Add(SchemaGenerator.GetValueForEnum((Enum)enumType));
            }
            else
            {
                foreach (var prop in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (prop.PropertyType.IsPrimitive || prop.PropertyType == typeof(decimal) || prop.PropertyType == typeof(string))
                        items.Add(prop.Name);
            }

            items.Sort();

            AvailableItems = items.ToArray();
        }

        public override void SetSchema(JSchema schema, MemberInfo memberInfo)
        {
            // The items are read from the ItemsAttribute found on the member, not from this
            // instance. A member without one leaves the schema unchanged.
            var itemsAttr = memberInfo.GetCustomAttribute<ItemsAttribute>();
            if (itemsAttr == null)
            {
                return;
            }

            var memberType = memberInfo.UnderlyingType();

            //if it's a collection and it has an Items attribute and it's not a string
            if (itemsAttr.AvailableItems != null && memberType.ImplementsGenericIEnumerable() && !memberType.Is<string>())
            {
                var arrItems = new JSchema();
                foreach (var item in itemsAttr.AvailableItems)
                    arrItems.Enum.Add(new JValue(item));
                schema.Items.Add(arrItems);
                return;
            }

            if (itemsAttr.AvailableItems != null)
                foreach (var item in itemsAttr.AvailableItems)
                    schema.Enum.Add(new JValue(item));
        }
    }
}
