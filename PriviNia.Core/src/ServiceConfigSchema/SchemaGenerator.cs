/*
 * Builds a Newtonsoft JSchema for a type by reflection. GetObjectSchema first lets SetType map the
 * CLR type to a JSON type. It then applies every SchemaAttributeBase attribute on the member, and
 * for object schemas recurses into public instance properties. Collections get their item schema
 * from GetCoreTypeSchema, which recurses through GetObjectSchema on the element type. A
 * thread-static set of types under expansion stops endless recursion on self-referencing types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Runtime.Serialization;
using PriviNia.Core.Extensions;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace PriviNia.Core.ServiceConfigSchema;

public static class SchemaGenerator
{
    /// <summary>
    /// Each thread has its own set, so the set is created lazily where it is used; a thread-static
    /// initializer would run only on the first thread.
    /// </summary>
    [ThreadStatic]
    private static HashSet<Type> _typesInProgress;

    /// <summary>
    /// Generates a JSON schema for a property, property, or class.
    /// </summary>
    /// <param name="schemaType">The type to reflect and generate the schema for.</param>
    public static JSchema GenerateJsonSchema(Type schemaType)
    {
        return GetObjectSchema(schemaType);
    }

    /// <summary>
    /// Generates a JSON Schema for a class.
    /// </summary>
    /// <typeparam name="T">The class to generate a schema for.</typeparam>
    public static JSchema GenerateJsonSchema<T>()
    {
        return GetObjectSchema(typeof(T));
    }

    private static JSchema GetObjectSchema(MemberInfo memberInfo)
    {
        var schema = new JSchema();

        schema.SetType(memberInfo);

        // Attributes run after SetType, so they can override what it set, for example a
        // FormatAttribute replacing the date format of a DateTime.
        var schemaAttributes = memberInfo.GetCustomAttributes<SchemaAttributeBase>(true);
        foreach (var schemaAttribute in schemaAttributes)
        {
            schemaAttribute.SetSchema(schema, memberInfo);
        }

        var isType = memberInfo is Type;
        var isProperty = memberInfo is PropertyInfo;
        if (isType || isProperty)
        {
            // Only object schemas recurse into public instance properties; a type already being
            // expanded is not expanded again.
            if (schema.Type == JSchemaType.Object)
            {
                var runtimeType = (isType ? memberInfo as Type : ((PropertyInfo) memberInfo).PropertyType);
                _typesInProgress ??= new HashSet<Type>();
                // Add fails when the type is already being expanded, so a Node type with a Node
                // property gets an object schema with no properties for that property. Removing
                // the type in finally means two sibling properties of the same type are each
                // expanded in full.
                if (_typesInProgress.Add(runtimeType))
                {
                    try
                    {
                        var properties = runtimeType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                        foreach (var propertyInfo in properties)
                        {
                            schema.Properties.Add(propertyInfo.Name, GetObjectSchema(propertyInfo));
                        }
                    }
                    finally
                    {
                        _typesInProgress.Remove(runtimeType);
                    }
                }
            }
        }

        return schema;
    }

    /// <summary>
    /// Checks run in order. Nullable types are unwrapped first, so int? maps like int. String
    /// returns before the collection check because string is also IEnumerable. Any type not
    /// matched, such as a class, stays Object.
    /// </summary>
    private static void SetType(this JSchema schema, MemberInfo memberInfo)
    {
        var type = memberInfo.UnderlyingType();

        // get the nullable non-nullable type
        if (type.IsNullable())
        {
            type = type.GenericTypeArguments[0];
        }

        // set the type
        var schemaType = JSchemaType.Object;
        // if string, set as string and return
        if (type.Is<string>())
        {
            schema.Type = JSchemaType.String;
            return;
        }

        // if enum, set as string and add enum values.
        if (type.IsEnum)
        {
            schema.Type = JSchemaType.String;
            var enumValues = Enum.GetValues(type);
            foreach (var enumValue in enumValues)
            {
                // Enum values are listed by their serialized names, taken from GetValueForEnum.
                schema.Enum.Add(new JValue(GetValueForEnum((Enum) enumValue)));
            }

            return;
        }

        // if datetime, set to string and format to date
        if (type.Is<DateTime>())
        {
            schema.Type = JSchemaType.String;
            schema.Format = "date";
            return;
        }

        // if array or something that implements IEnumerable
        if (type.Is<IEnumerable>() || type.IsArray)
        {
            schemaType = JSchemaType.Array;
            // if ItemsSchema has not been applied
            if (memberInfo.GetCustomAttribute<ItemsAttribute>() == null)
            {
                // An ItemsAttribute on the member supplies its own items, so the element schema is
                // added only when none is present.
                schema.Items.Add(type.GetCoreTypeSchema());
            }
        }

        if (type.Is<bool>())
        {
            schemaType = JSchemaType.Boolean;
        }

        if (type.Is<int>() || type.Is<short>() || type.Is<long>() || type.Is<uint>() || type.Is<ushort>() || type.Is<ulong>())
        {
            schemaType = JSchemaType.Integer;
        }

        if (type.Is<float>() || type.Is<double>() || type.Is<decimal>())
        {
            schemaType = JSchemaType.Number;
        }

        schema.Type = schemaType;
    }

    /// <summary>
    /// Returns the EnumMember value when one is declared, else the member name; a member marked
    /// EnumMember with value "in-progress" gives that text.
    /// </summary>
    public static string GetValueForEnum(Enum e)
    {
        var attribs = e.GetType().GetMember(e.ToString())[0].GetCustomAttribute<EnumMemberAttribute>();
        if (attribs != null)
        {
            return attribs.Value;
        }
        return e.ToString();
    }

    /// <summary>
    /// Finds the element type: an array's element, the argument of IEnumerable&lt;T&gt; itself, or
    /// that of the first IEnumerable&lt;T&gt; interface found, so List&lt;int&gt; gives an integer
    /// schema.
    /// </summary>
    private static JSchema GetCoreTypeSchema(this Type type)
    {
        if (!type.Is<IEnumerable>())
        {
            throw new ArgumentOutOfRangeException(nameof(type), "type must implement IEnumerable");
        }

        if (type.IsArray)
        {
            return GetObjectSchema(type.GetElementType());
        }

        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
        {
            return GetObjectSchema(type.GetGenericArguments()[0]);
        }

        var interfaces = type.GetInterfaces();
        foreach (var i in interfaces)
        {
            if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return GetObjectSchema(i.GetGenericArguments()[0]);
            }
        }

        // A non-generic collection such as ArrayList falls back to the schema of object, an object
        // with no properties.
        return GetObjectSchema(typeof(object));
    }
}
