/*
 * Builds a SQL Server CREATE TABLE script from table metadata. GetPropertyColumnDictionary pairs
 * the entity's mapped simple properties with their column metadata. GetTableCreateStatement turns
 * each non-key pair into a column definition through ToSqlDbType, and adds a generated ServiceDbId
 * identity column as the clustered primary key.
 */
namespace PriviNia.Core.RecordProcessor
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;
    using PriviNia.Core.Extensions;
    using global::SqlGenerator.Extensions;

    public class TableSqlGenerator
    {
        public ITableMetadata TableMetadata { get; }

        public TableSqlGenerator(ITableMetadata tableMetadata)
        {
            this.TableMetadata = tableMetadata;
        }

        public virtual string GetTableCreateStatement()
        {
            // Single throws unless the metadata names exactly one primary key column. That column
            // is left out of the script because ServiceDbId takes its place as the key.
            var primaryKeyColumnName = this.TableMetadata.PrimaryKeyColumnNames.Single();

            var tableName = this.TableMetadata.TableName;
            var propertyColumnDictionary = this.GetPropertyColumnDictionary();
            var columns = string.Join(", " + Environment.NewLine,
                propertyColumnDictionary.Where(p => p.Value.ColumnName != primaryKeyColumnName).
                    Select(c =>
                    {
                        // Reference types and nullable value types become NULL columns, and other
                        // value types become NOT NULL; for example string gives NULL, int gives
                        // NOT NULL and int? gives NULL.
                        var nullString = c.Key.PropertyType.IsNullableType() || !c.Key.PropertyType.IsValueType
                            ? "NULL"
                            : "NOT NULL";

                        return $"{c.Value.ColumnName.InBrackets()} {ToSqlDbType(c.Key.PropertyType)} {nullString}";
                    }));
            
            
            // For a table Orders with non-key properties Name (string) and Qty (int), the columns
            // read Name nvarchar(max) NULL and Qty int NOT NULL, and the constraint is named
            // PK_dbo.Orders, with the table name not bracketed inside it.
            var createTableQuery =
                    "CREATE TABLE " + tableName.InBrackets() + "\r\n(\r\n[ServiceDbId] int IDENTITY(1,1) NOT NULL,\r\n" +
                    columns + "\r\nCONSTRAINT [PK_dbo." + tableName + "] PRIMARY KEY CLUSTERED \r\n(\r\n\t[ServiceDbId] ASC\r\n)\r\n)";
            return createTableQuery;
        }

        protected internal virtual Dictionary<System.Reflection.PropertyInfo, ITableColumnMetadata> GetPropertyColumnDictionary()
        {
            // Only public properties without NotMapped whose type passes IsSimpleType are
            // considered.
            var propertiesToDictionary = TableMetadata.EntityType.GetProperties().Where(p => !Attribute.IsDefined(p, typeof(System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute)) && p.PropertyType.IsSimpleType()).ToArray();

            // Properties for which GetColumnInfo returns null are dropped, so they get no column.
            var columnsToDictionary = propertiesToDictionary.Select(p => new { Property = p, Metadata = TableMetadata.GetColumnInfo(p.Name) }).Where(p => p.Metadata != null).ToArray();

            return columnsToDictionary.ToDictionary(p => p.Property, p => p.Metadata);
        }


        protected static string ToSqlDbType(Type clrType)
        {
            clrType = clrType.GetCoreType();


            if (clrType.Is<string>())
            {
                return "nvarchar(max)";
            }


            if (clrType.Is<int>())
            {
                return "int";
            }


            if (clrType.Is<long>())
            {
                return "bigint";
            }


            if (clrType.Is<short>())
            {
                return "smallint";
            }


            if (clrType.Is<double>())
            {
                return "float";
            }


            if (clrType.Is<DateTime>())
            {
                return "datetime";
            }


            if (clrType.Is<decimal>())
            {
                return "decimal(18,4)";
            }


            if (clrType.Is<bool>())
            {
                return "bit";
            }


            if (clrType.Is<byte[]>())
            {
                return "varbinary(max)";
            }


            if (clrType.Is<float>())
            {
                return "real";
            }


            if (clrType.Is<Guid>())
            {
                return "nvarchar(128)";
            }


            if (clrType.Is<byte>())
            {
                return "tinyint";
            }


            // Any type not listed above, such as char, ends script generation with this exception.
            throw new ArgumentException("Can't map type " + clrType + " to a SQL type");
        }
    }
}
