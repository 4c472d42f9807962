/*
 * Adds a nullable EnvironmentHost string column of at most 256 characters to the Connedsendfile
 * table on Up, and drops it with its values on Down.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddEnvHostColumnToConnedsendfile : DbMigration
    {
        public override void Up()
        {
            AddColumn("ViewPointData.Connedsendfile", "EnvironmentHost", c => c.String(maxLength: 256));
        }
        
        public override void Down()
        {
            DropColumn("ViewPointData.Connedsendfile", "EnvironmentHost");
        }
    }
}
