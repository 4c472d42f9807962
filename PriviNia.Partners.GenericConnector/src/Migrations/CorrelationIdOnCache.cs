/*
 * Adds a non-nullable Guid CorrelationId column to dbo.ProcessCaches on upgrade and drops it on
 * downgrade.
 */
using System;
using System.Data.Entity.Migrations;

namespace PriviNia.Partners.GenericConnector.Migrations
{
    public partial class CorrelationIdOnCache : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProcessCaches", "CorrelationId", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProcessCaches", "CorrelationId");
        }
    }
}
