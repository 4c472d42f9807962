/*
 * Configures Entity Framework 6 migrations for the context with a custom SQL Server generator. The
 * generator adds column defaults for CreatedUtc, OrganizationKey and Deleted to generated DDL.
 * Seed then creates a filtered unique index on each table whose entity derives from one of the two
 * base types, drops the index under the older name, and runs the delete-trigger scripts the
 * context supplies.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Sql;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Partners.SeltaZa.Models;
using EntityFramework.Metadata;
using EntityFramework.Metadata.Extensions;
using System.Data.Entity.Migrations.Model;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Migrations {
    internal sealed class Configuration : DbMigrationsConfiguration<PelrodorSdbContext> {
        public Configuration() {
            // Schema changes come only from explicit migration classes.
            AutomaticMigrationsEnabled = false;
            // Applies the custom generator only to the System.Data.SqlClient provider.
            SetSqlGenerator("System.Data.SqlClient", new CustomSqlServerMigrationSqlGenerator());
            CommandTimeout = 600;
        }

        /// <summary>
        /// Indexes are added first; then each trigger script returned by the context is run as a
        /// separate command.
        /// </summary>
        protected override void Seed(PelrodorSdbContext context) {
            AddUniqueIndexes(context);
            var sqlCommands = context.GetSystemKeyDeleteTriggers();
            foreach (var sqlCommand in sqlCommands) {
                context.Database.ExecuteSqlCommand(sqlCommand);
            }
        }

        private void AddUniqueIndexes(PelrodorSdbContext context) {
            // Allows each index script up to 600 seconds.
            context.Database.CommandTimeout = 600;
            // Only DbSets whose entity derives from SeltaZaBase take the key with CompanyCode;
            // the second loop covers SeltaZaBaseWithoutCompanyCode.
            var dbSetTypes = context.GetType().GetDbSetTypes().Where(t => t.Is<SeltaZaBase>());
            foreach (var dbset in dbSetTypes) {
                var tableMapping = context.Db(dbset);
                // For a table named Vendors, this gives IX_UniqueKeyIdOrganization_Vendors, which
                // is dropped, and IX_UniqueKeyIdOrganizationNotDeleted_Vendors, which is created.
                var uniqueIndexName = $"IX_UniqueKeyIdOrganization_{tableMapping.TableName}";
                var uniqueIndexName2 = $"IX_UniqueKeyIdOrganizationNotDeleted_{tableMapping.TableName}";

                // The base key columns always come first, in this order.
                var uniqueIdentifiers = new string[]
                    {"OrganizationId", "CompanyCode", "Code"};
                // Adds the names of properties marked UniqueIdentifierAttribute to the key,
                // skipping base names so no column appears twice.
                var dbSetProperties = dbset
                    .GetProperties()
                    .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute)) && !uniqueIdentifiers.Contains(p.Name))
                    .Select(p => p.Name);

                // For example, a marked property Region gives "OrganizationId, CompanyCode, Code,
                // Region".
                var uniqueKey = string.Join(", ", new[]
                    {uniqueIdentifiers, dbSetProperties}.SelectMany(u => u));

                // The script can be rerun safely: it creates only an index that is missing and
                // drops only one that exists. The filter leaves out rows whose Code is null or
                // whose Deleted is nonzero, so soft-deleted rows may repeat a key.
                var sqlCommand = $@"
IF NOT EXISTS (SELECT NULL FROM sys.indexes WHERE name='{uniqueIndexName2}')
BEGIN
    CREATE UNIQUE NONCLUSTERED INDEX {uniqueIndexName2}
    ON {tableMapping.TableName} ({uniqueKey})
    WHERE Code IS NOT NULL AND Deleted = 0
END;

IF EXISTS (SELECT NULL FROM sys.indexes WHERE name = '{uniqueIndexName}')
BEGIN
    DROP INDEX [{uniqueIndexName}] ON {tableMapping.TableName}
END";
                context.Database.ExecuteSqlCommand(sqlCommand);
            }

            context.Database.CommandTimeout = 600;
            // Same pass as above for the other base type, with CompanyCode left out of the key.
            var dbSetTypesWithoutCompanyCode = context.GetType().GetDbSetTypes().Where(t => t.Is<SeltaZaBaseWithoutCompanyCode>());
            foreach (var dbset in dbSetTypesWithoutCompanyCode) {
                var tableMapping = context.Db(dbset);
                var uniqueIndexName = $"IX_UniqueKeyIdOrganization_{tableMapping.TableName}";
                var uniqueIndexName2 = $"IX_UniqueKeyIdOrganizationNotDeleted_{tableMapping.TableName}";

                // For example, a marked property Region here gives "OrganizationId, Code, Region".
                var uniqueIdentifiers = new string[]
                    {"OrganizationId", "Code"};
                var dbSetProperties = dbset
                    .GetProperties()
                    .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute)) && !uniqueIdentifiers.Contains(p.Name))
                    .Select(p => p.Name);

                var uniqueKey = string.Join(", ", new[]
                    {uniqueIdentifiers, dbSetProperties}.SelectMany(u => u));

                var sqlCommand = $@"
IF NOT EXISTS (SELECT NULL FROM sys.indexes WHERE name='{uniqueIndexName2}')
BEGIN
    CREATE UNIQUE NONCLUSTERED INDEX {uniqueIndexName2}
    ON {tableMapping.TableName} ({uniqueKey})
    WHERE Code IS NOT NULL AND Deleted = 0
END;

IF EXISTS (SELECT NULL FROM sys.indexes WHERE name = '{uniqueIndexName}')
BEGIN
    DROP INDEX [{uniqueIndexName}] ON {tableMapping.TableName}
END";
                context.Database.ExecuteSqlCommand(sqlCommand);
            }
        }

        /// <summary>
        /// Sets default SQL on matching columns before the base class generates the DDL, so the
        /// defaults appear in the emitted statements.
        /// </summary>
        internal class CustomSqlServerMigrationSqlGenerator : System.Data.Entity.SqlServer.SqlServerMigrationSqlGenerator {
            /// <summary>
            /// Covers columns added to existing tables.
            /// </summary>
            protected override void Generate(AddColumnOperation addColumnOperation) {
                SetSqlDefaults(addColumnOperation.Column);
                base.Generate(addColumnOperation);
            }

            /// <summary>
            /// Covers every column of a newly created table.
            /// </summary>
            protected override void Generate(CreateTableOperation createTableOperation) {
                SetCreatedUtcColumn(createTableOperation.Columns);
                base.Generate(createTableOperation);
            }

            private static void SetCreatedUtcColumn(IEnumerable<ColumnModel> columns) {
                foreach (var column in columns) {
                    SetSqlDefaults(column);
                }
            }

            /// <summary>
            /// Matches exact, case-sensitive column names and overwrites any default already set
            /// for them; every other column is left unchanged.
            /// </summary>
            private static void SetSqlDefaults(PropertyModel column) {
                if (column.Name == "CreatedUtc") {
                    // New rows get the server's UTC time when no value is supplied.
                    column.DefaultValueSql = "GETUTCDATE()";
                }

                if (column.Name == "OrganizationKey") {
                    // New rows get a fresh GUID when no value is supplied.
                    column.DefaultValueSql = "NEWID()";
                }

                if (column.Name == "Deleted") {
                    // New rows default to not deleted, which the Deleted = 0 index filter relies
                    // on.
                    column.DefaultValueSql = "0";
                }
            }
        }
    }
}
