/*
 * Entity Framework migration: Up adds a nullable string column UDF1 to dbo.WorkOrderAddresses, and
 * Down removes it again.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorkOrderAddressUDF : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.WorkOrderAddresses", "UDF1", c => c.String());
        }
        
        public override void Down()
        {
            // Rolling back deletes any values already stored in UDF1.
            DropColumn("dbo.WorkOrderAddresses", "UDF1");
        }
    }
}
