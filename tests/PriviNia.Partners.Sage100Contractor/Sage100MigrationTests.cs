/*
 * Runs the Up step of Entity Framework 6 migrations, renders the operations it records as SQL
 * Server 2008 SQL text, and checks that text without a database. The checks cover column types and
 * the order of statements: data must be copied into the new link columns before the foreign keys
 * or column changes that depend on it.
 */
using System.Collections.Generic;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Reflection;
using PriviNia.Partners.Sage100Contractor.Migrations;
using Xunit;

namespace PriviNia.Tests.Sage100ContractorPart
{
    public class Sage100MigrationTests
    {
        [Fact]
        public void Change_order_description_and_notes_columns_hold_free_text()
        {
            var migration = new changeOrdersAgain();
            migration.Up();
            // DbMigration keeps its recorded operations in a non-public property, so it is read
            // through reflection after Up has filled it.
            var operations = (IEnumerable<MigrationOperation>)typeof(System.Data.Entity.Migrations.DbMigration)
                .GetProperty("Operations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(migration);
            var sql = string.Join("\n", new SqlServerMigrationSqlGenerator().Generate(operations.ToList(), "2008").Select(s => s.Sql));

            Assert.Contains("ALTER TABLE [dbo].[ChangeOrders] ADD [Description] [nvarchar](max)", sql);
            Assert.Contains("ALTER TABLE [dbo].[ChangeOrders] ADD [Notes] [nvarchar](max)", sql);
        }

        [Fact]
        public void Keyed_links_are_filled_from_the_old_references_before_the_keys_are_added()
        {
            var invoices = Generate(new AddForeignKeysToArApInvoices());
            // A range of 0 up to the foreign key's position requires the UPDATE to be present,
            // since IndexOf gives -1 when the text is missing, and to come before the key. If the
            // key text is missing, the upper bound is -1 and the check fails as well.
            Assert.InRange(invoices.IndexOf("SET VendorSdbId = v.ServiceDbId"), 0, invoices.IndexOf("FOREIGN KEY ([VendorSdbId])"));
            Assert.InRange(invoices.IndexOf("SET JobSdbId = j.ServiceDbId"), 0, invoices.IndexOf("FOREIGN KEY ([JobSdbId])"));

            var clients = Generate(new SalesPersonRef_ServiceIdOnClient());
            // Here the copy must come before the column is altered, not before a foreign key.
            Assert.InRange(clients.IndexOf("SET SalespersonRef_ServiceId = e.ServiceDbId"), 0, clients.IndexOf("ALTER COLUMN [SalespersonRef_ServiceId]"));
        }

        /// <summary>
        /// Does the same steps as the first test: it runs Up, reads the operations, generates SQL
        /// for SQL Server 2008 and joins the statements with newlines.
        /// </summary>
        private static string Generate(System.Data.Entity.Migrations.DbMigration migration)
        {
            migration.Up();
            var operations = (IEnumerable<MigrationOperation>)typeof(System.Data.Entity.Migrations.DbMigration)
                .GetProperty("Operations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(migration);
            return string.Join("\n", new SqlServerMigrationSqlGenerator().Generate(operations.ToList(), "2008").Select(s => s.Sql));
        }
    }
}
