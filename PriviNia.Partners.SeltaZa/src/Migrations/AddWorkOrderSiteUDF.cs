/*
 * Entity Framework migration that creates the WoSitesUserDefinedFields table and drops UDF1 from
 * WorkOrderAddresses. Down undoes these in reverse order: it re-adds the column, then drops the
 * table.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorkOrderSiteUDF : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is an identity primary key. WoInsertDate is filled by the database with
            // GETUTCDATE() when an insert omits it, while WoLastUpdateDate has no default and must
            // be supplied.
            CreateTable(
                "dbo.WoSitesUserDefinedFields",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        UDF1 = c.String(maxLength: 300),
                        UDF2 = c.String(),
                        UDF3 = c.String(),
                        UDF4 = c.String(),
                        WoSiteId = c.Int(nullable: false),
                        UDF5 = c.String(maxLength: 3),
                        UDF6 = c.String(maxLength: 300),
                        WoInsertDate = c.DateTime(nullable: false, defaultValueSql: "GETUTCDATE()"),
                        WoLastUpdateDate = c.DateTime(nullable: false),
                        ServiceDbLocationCode = c.Int(),
                        enableNotifications = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Dropping the column discards its stored values; none are copied into the new table.
            DropColumn("dbo.WorkOrderAddresses", "UDF1");
        }
        
        public override void Down()
        {
            // The column comes back empty, as an unbounded nullable string.
            AddColumn("dbo.WorkOrderAddresses", "UDF1", c => c.String());
            DropTable("dbo.WoSitesUserDefinedFields");
        }
    }
}
