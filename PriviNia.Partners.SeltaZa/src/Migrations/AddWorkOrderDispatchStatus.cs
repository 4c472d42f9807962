/*
 * Entity Framework migration: Up adds a nullable string column DispatchStatusCode to
 * dbo.WorkOrders, and Down removes it again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorkOrderDispatchStatus : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.WorkOrders", "DispatchStatusCode", c => c.String());
        }
        
        public override void Down()
        {
            // Rolling back deletes any dispatch status codes already stored.
            DropColumn("dbo.WorkOrders", "DispatchStatusCode");
        }
    }
}
