/*
 * Adds a DrawingLogDescription column to PmDrawingLogRevisions and drops it on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DrawHeaderDescription : DbMigration
    {
        public override void Up()
        {
            // Nullable and capped at 60 characters, so longer values fail when saved.
            AddColumn("dbo.PmDrawingLogRevisions", "DrawingLogDescription", c => c.String(maxLength: 60));
        }
        
        public override void Down()
        {
            DropColumn("dbo.PmDrawingLogRevisions", "DrawingLogDescription");
        }
    }
}
