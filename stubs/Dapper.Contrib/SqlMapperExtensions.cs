// Stand-in for Dapper.Contrib's SqlMapperExtensions (package Dapper.Contrib, which no registry here
// serves): Insert and Update of entities whose table is named by TableNameMapper (or the type name
// plus "s") and whose key is the property named Id, or marked [Key], which the database assigns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Dapper.Contrib.Extensions
{
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    public static class SqlMapperExtensions
    {
        public delegate string TableNameMapperDelegate(Type type);

        /// <summary>Names the table of every entity type; null gives the type name plus "s".</summary>
        public static TableNameMapperDelegate TableNameMapper;

        /// <summary>
        /// Inserts one entity, or every entity of a list, leaving out the key column. Returns the
        /// number of rows inserted.
        /// </summary>
        public static long Insert<T>(this IDbConnection connection, T entityToInsert, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            var type = EntityType(typeof(T));
            var columns = Columns(type).Where(p => p != Key(type)).Select(p => p.Name).ToArray();
            var sql = $"insert into {TableName(type)} ({string.Join(", ", columns)}) values ({string.Join(", ", columns.Select(c => "@" + c))})";
            return connection.Execute(sql, entityToInsert, transaction, commandTimeout);
        }

        /// <summary>Updates every column of the entity's row, found by its key. True when a row changed.</summary>
        public static bool Update<T>(this IDbConnection connection, T entityToUpdate, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            var type = EntityType(typeof(T));
            var key = Key(type) ?? throw new ArgumentException("Entity must have at least one [Key] or Id property");
            var sets = Columns(type).Where(p => p != key).Select(p => $"{p.Name} = @{p.Name}");
            var sql = $"update {TableName(type)} set {string.Join(", ", sets)} where {key.Name} = @{key.Name}";
            return connection.Execute(sql, entityToUpdate, transaction, commandTimeout) > 0;
        }

        static Type EntityType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (typeof(IEnumerable).IsAssignableFrom(type) && type.IsGenericType)
                return type.GetGenericArguments()[0];
            return type;
        }

        static string TableName(Type type) => TableNameMapper != null ? TableNameMapper(type) : type.Name + "s";

        static IEnumerable<PropertyInfo> Columns(Type type) =>
            type.GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);

        static PropertyInfo Key(Type type)
        {
            var columns = Columns(type).ToArray();
            return columns.FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null)
                ?? columns.FirstOrDefault(p => string.Equals(p.Name, "id", StringComparison.OrdinalIgnoreCase));
        }
    }
}
