/*
 * Configures migrations for ViewpointDbContext with automatic migrations turned off, so schema
 * changes apply only through explicit migration classes. Seed inserts nothing.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<ViewpointDbContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }
        
        protected override void Seed(ViewpointDbContext context)
        {
        }
    }
}
