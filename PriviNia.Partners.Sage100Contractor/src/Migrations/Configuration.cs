/*
 * Configures Entity Framework migrations for the Sage 100 Contractor context, with automatic
 * migrations turned off and a custom code generator. After each migration run, Seed adds a unique
 * index on (OrganizationId, Id) to every DbSet table whose type passes Is<Sage100ContractorBase>.
 * It then executes each SQL string returned by GetSystemKeyDeleteTriggers.
 */
using PriviNia.Partners.Sage100Contractor.Models;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Design;
using System.Data.Entity.Migrations.History;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using EntityFramework.Metadata.Extensions;

namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<Sage100ContractorContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            CodeGenerator = new CustomMigrationCodeGenerator();
        }

        protected override void Seed(Sage100ContractorContext context)
        {
            AddUniqueIndexes(context);

            var systemKeyDeleteTriggers = context.GetSystemKeyDeleteTriggers();

            foreach (var trigger in systemKeyDeleteTriggers)
            {
                context.Database.ExecuteSqlCommand(trigger);
            }
        }

        private void AddUniqueIndexes(Sage100ContractorContext context)
        {
            var types = context.GetType().GetDbSetTypes().Where(t => t.Is<Sage100ContractorBase>());

            foreach (var type in types)
            {
                var meta = context.Db(type);

                // A table Jobs gets IX_UniqueKeyIdOrganization_Jobs; the IF NOT EXISTS check on
                // this name lets Seed run again without failing on an existing index.
                var indexName = "IX_UniqueKeyIdOrganization_" + meta.TableName;

                // The index is filtered, so rows with a null Id may repeat within an organization;
                // only non-null Ids must be unique per organization.
                var sql = @"
IF NOT EXISTS (SELECT NULL FROM sys.indexes WHERE name='" + indexName  + @"')
BEGIN
    CREATE UNIQUE NONCLUSTERED INDEX " + indexName + @"
    ON " + meta.TableName + @" (OrganizationId, Id)
    WHERE Id IS NOT NULL
END";

                context.Database.ExecuteSqlCommand(sql);
            }
        }
    }

    public class CustomMigrationCodeGenerator : CSharpMigrationCodeGenerator
    {
        protected override void Generate(CreateTableOperation createTableOperation, IndentedTextWriter writer)
        {
            // The key is marked nonclustered before base.Generate runs, so the emitted CreateTable
            // code carries that setting.
            if(createTableOperation.Columns.Any(x=>x.Name == "ServiceDbId") && createTableOperation.PrimaryKey != null)
            {
                createTableOperation.PrimaryKey.IsClustered = false;
            }

            base.Generate(createTableOperation, writer);
        }
    }
}
