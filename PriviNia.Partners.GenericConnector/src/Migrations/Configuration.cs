/*
 * Configures Entity Framework migrations for GenericConnectorContext with automatic migrations
 * turned off. After migrating, Seed first adds a filtered unique index to each
 * GenericConnectorBase table. It then runs each delete-trigger script that the context returns.
 */
namespace PriviNia.Partners.GenericConnector.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using EntityFramework.Metadata.Extensions;
    using PriviNia.Core;
    using PriviNia.Core.Extensions;
    using PriviNia.Partners.GenericConnector.Models;

    internal sealed class Configuration : DbMigrationsConfiguration<GenericConnectorContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(GenericConnectorContext context)
        {
            AddUniqueIndexes(context);

            // As EF doesn't support custom trigger creations, adding each trigger using the scripts created manually
            foreach (var deleteTrigger in context.GetSystemKeyDeleteTriggers())
            {
                context.Database.ExecuteSqlCommand(deleteTrigger);
            }
        }

        private void AddUniqueIndexes(GenericConnectorContext context)
        {
            // Keeps only the context's DbSet entity types that pass Is<GenericConnectorBase>, so
            // each such table gets its own index.
            var genericClasses = context.GetType().GetDbSetTypes().Where(t => t.Is<GenericConnectorBase>());

            foreach (var genericClass in genericClasses)
            {
                var entityInfo = context.Db(genericClass);
                // For example, a table named Orders gets IX_UniqueKeyIdOrganization_Orders.
                var indexName = $"IX_UniqueKeyIdOrganization_{entityInfo.TableName}";
                // Seed runs after every migration, so the name check makes the script repeatable.
                // The WHERE Id IS NOT NULL filter lets rows whose Id is null repeat within one
                // organization.
                var sqlIndexCreationQuery = $@"
IF NOT EXISTS (SELECT NULL FROM sys.indexes WHERE name='{indexName}')
BEGIN
    CREATE UNIQUE NONCLUSTERED INDEX {indexName}
    ON {entityInfo.TableName} (OrganizationId, Id)
    WHERE Id IS NOT NULL
END";
                context.Database.ExecuteSqlCommand(sqlIndexCreationQuery);
            }
        }
    }
}
