/*
 * Entity Framework migration that changes Time_Stamp in the vendor and cost-code tables from
 * time(7) to string, with Down restoring time(7).
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateTimestampModels : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ApmMasterVendorTms", "Time_Stamp", c => c.String());
            AlterColumn("dbo.JcmMasterStandardCostCodeTms", "Time_Stamp", c => c.String());
        }
        
        public override void Down()
        {
            // Down alters the tables in the reverse of Up's order, and any stored text that isn't
            // a valid time can make it fail.
            AlterColumn("dbo.JcmMasterStandardCostCodeTms", "Time_Stamp", c => c.Time(precision: 7));
            AlterColumn("dbo.ApmMasterVendorTms", "Time_Stamp", c => c.Time(precision: 7));
        }
    }
}
