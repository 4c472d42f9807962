/*
 * Sets up Entity Framework migrations for ViewpointContext, with automatic migrations turned off
 * so that schema changes come only from explicit migration classes, and with SQL for the SqlClient
 * provider produced by a custom generator. After migrations are applied, Seed recreates the merge
 * stored procedures: each entry in the MergeStoredProcs resource set gives a procedure name as its
 * key and its CREATE script as its value.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System.Collections;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;

    internal sealed class Configuration : DbMigrationsConfiguration<ViewpointContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            SetSqlGenerator("System.Data.SqlClient", new CustomSqlServerMigrationSqlGenerator());
        }

        protected override void Seed(ViewpointContext context)
        {
            SeedMergeStoredProcedures(context);
        }

        private static void SeedMergeStoredProcedures(ViewpointContext context)
        {
            // Each resource key is wrapped as [dbo].[key], so a key of MergeFirms gives
            // [dbo].[MergeFirms].
            var mergeSprocs =
                from DictionaryEntry mergeSproc in
                    MergeStoredProcs.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true)
                let sprocFullName = string.Format("[dbo].[{0}]", mergeSproc.Key)
                select new
                {
                    sprocFullName,
                    dropSql = $"USE ViewpointSDB; IF OBJECT_Id('{sprocFullName}') IS NOT NULL DROP PROCEDURE {sprocFullName};",
                    createSql = mergeSproc.Value.ToString()
                };

            foreach (var sproc in mergeSprocs)
            {
                // The drop runs first because CREATE PROCEDURE fails if the procedure already
                // exists, and Seed can run again on later migrations.
                context.Database.ExecuteSqlCommand($"{sproc.dropSql}");
                context.Database.ExecuteSqlCommand($"{sproc.createSql}");
            }
        }
    }
}
