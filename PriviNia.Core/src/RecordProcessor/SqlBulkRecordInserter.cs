/*
 * Copies arrays of objects into a SQL Server table through SqlBulkCopy. The objects are flattened
 * into a DataTable whose columns come from the table metadata. Primary key columns are left out,
 * except OrganizationId. Each cell is read by property name: a fixed set of audit and ownership
 * properties is overridden, and string properties marked Encrypted are encrypted first. The
 * timestamp used for creation and modification is taken once when the inserter is built, so every
 * row written through one instance shares it.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core.Extensions;
using PriviNia.Core.ServiceDatabase;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Diagnostics.Contracts;
using System.Reflection;
using System.Threading.Tasks;
using System.Linq;

namespace PriviNia.Core.RecordProcessor
{
    public class SqlBulkRecordInserter : IBulkRecordInserter
    {
        /// <summary>
        /// Set at construction, so every row from this instance gets the same CreatedUtc and
        /// ModifiedUtc, even across several bulk inserts.
        /// </summary>
        public DateTime ProcessDateTimeUtc { get; } = DateTime.UtcNow;
        /// <summary>
        /// Keyed by property name. GetValue checks these first, so they replace whatever the object
        /// holds.
        /// </summary>
        public ReadOnlyDictionary<string, Func<object>> OverrideValues { get; }
        public ITableMetadata TableMetadata { get; }
        public IOrganizationContext OrganizationContext { get; }

        public SqlBulkRecordInserter(ITableMetadata tableMetadata, IOrganizationContext organizationContext)
        {
            if (tableMetadata == null) throw new ArgumentNullException(nameof(tableMetadata));
            if (organizationContext == null) throw new ArgumentNullException(nameof(organizationContext));

            TableMetadata = tableMetadata;
            OrganizationContext = organizationContext;

            // OrganizationId is fetched from the organization context each time a cell is filled.
            // OriginalConformedObjectId is always written as null.
            OverrideValues = new ReadOnlyDictionary<string, Func<object>>(new Dictionary<string, Func<object>>
            {
                { nameof(IServiceDatabaseObject.CreatedUtc), () => ProcessDateTimeUtc },
                { nameof(IServiceDatabaseObject.ModifiedUtc), () => ProcessDateTimeUtc },
                { nameof(IServiceDatabaseObject.OrganizationId), () => OrganizationContext.GetOrganizationId() },
                { nameof(IServiceDatabaseObject.OriginalConformedObjectId), () => null }
            });
        }

        public virtual Task RunBulkInsertAsync<T>(IDbConnection connection, string tableName, T[] objectsToInsert)
        {
            // Validation runs before the empty check. A null array therefore still throws, while
            // an empty array returns a finished task without touching the connection.
            this.ValidateObjects(objectsToInsert);
            if (!objectsToInsert.Any())
            {
                return Task.CompletedTask;
            }

            // SqlBulkCopy is built on a SqlConnection, so any other IDbConnection is rejected.
            if (!(connection is SqlConnection sqlConnection))
            {
                throw new ArgumentException("Bulk copy will only work with SQL Server connections.", nameof(connection));
            }

            // The destination name comes from the caller, not from TableMetadata. The timeout is
            // in seconds, which allows the copy up to ten minutes.
            var bulkCopy = new SqlBulkCopy(sqlConnection)
            {
                DestinationTableName = tableName,
                BulkCopyTimeout = 600
            };

            var dataTable = WritableColumnsToDataTable(objectsToInsert);

            // Uses the same column filter as WritableColumnsToDataTable, so every DataTable column
            // maps by name to the table column of the same name.
            foreach (var column in TableMetadata.GetColumnInfo().Where(p => p.ColumnName == "OrganizationId" || !this.TableMetadata.PrimaryKeyColumnNames.Contains(p.ColumnName)).ToArray())
            {
                bulkCopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
            }

            return bulkCopy.WriteToServerAsync(dataTable);
        }

        /// <summary>
        /// The DataTable is shaped from the first item's type, so mixed runtime types are rejected.
        /// An array holding a base-class object and a subclass object throws.
        /// </summary>
        protected void ValidateObjects<T>(T[] objectsToInsert)
        {
            if (objectsToInsert == null) throw new ArgumentNullException(nameof(objectsToInsert));
            if (objectsToInsert.Select(o => o.GetType()).Distinct().Count() > 1)
                throw new ArgumentException("Objects cannot be of multiple types", nameof(objectsToInsert));
        }

        public virtual DataTable WritableColumnsToDataTable<T>(T[] items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            // Unlike RunBulkInsertAsync, this throws on an empty array, so direct callers must
            // check for emptiness first.
            if (items.Length == 0) throw new ArgumentException("Value cannot be an empty collection.", nameof(items));

            var sample = items.First();
            var type = sample.GetType();
            var name = type.Name;

            // Only string properties of the first item's type that carry Encrypted, inherited
            // attributes included, count as encrypted columns.
            var encryptedColumns = type.GetProperties().Where(p => p.GetCustomAttributes(typeof(Encrypted), true).Any(a => p.PropertyType == typeof(string)));
            bool containsEncryption = encryptedColumns.Any();
            var encryptionService = new EncryptionService();

            var table = new DataTable(name);

            // OrganizationId stays even when it belongs to the primary key, because its value
            // comes from the overrides. All other key columns are left out.
            var columns = TableMetadata.GetColumnInfo().Where(p => p.ColumnName == "OrganizationId" || !this.TableMetadata.PrimaryKeyColumnNames.Contains(p.ColumnName)).ToArray();
            foreach (var col in columns)
            {
                // Only byte[] columns get a declared type. Every other column takes the DataTable
                // default type, string.
                if (col.ColumnType == typeof(byte[]))
                {
                    table.Columns.Add(col.ColumnName, col.ColumnType);
                }
                else
                {
                    table.Columns.Add(col.ColumnName);
                }
            }

            foreach (var item in items)
            {
                var row = table.NewRow();

                foreach (var prop in columns)
                {
                    // A null value stays null instead of being encrypted. Any other value is
                    // encrypted from its ToString text.
                    if (containsEncryption && encryptedColumns.Any(p => p.Name == prop.PropertyName))
                    {
                        row[prop.ColumnName] = GetValue(prop.PropertyName, item) is object value ? encryptionService.Encrypt(value.ToString()) : null;
                    }
                    else
                    {
                        row[prop.ColumnName] = GetValue(prop.PropertyName, item);
                    }
                }

                table.Rows.Add(row);
            }

            return table;
        }

        /// <summary>
        /// Looks in three places in order: the override table, then the entries of a dictionary
        /// item, then a public property found by reflection.
        /// </summary>
        protected object GetValue(string propertyName, object item)
        {
            var itemType = item.GetType();

            if (OverrideValues.ContainsKey(propertyName))
            {
                return OverrideValues[propertyName]();
            }

            if (item is IDictionary<string, object> dict && dict.ContainsKey(propertyName))
            {
                return dict[propertyName];
            }

            var prop = itemType.GetProperty(propertyName);
            var propType = prop.PropertyType;

            if (propType.IsEnum)
            {
                // An enum is written as its underlying integral value, so an int-backed enum
                // member whose value is 2 is stored as the int 2.
                return Convert.ChangeType(prop.GetValue(item), Enum.GetUnderlyingType(propType));
            }

            return prop.GetValue(item);
        }
    }
}
