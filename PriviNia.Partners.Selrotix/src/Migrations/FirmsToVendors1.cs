/*
 * Repoints the three firm-reference foreign keys on PmRequestForInfoes from dbo.Firms to
 * dbo.Vendors.ServiceDbId, and Down points them back again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FirmsToVendors1 : DbMigration
    {
        public override void Up()
        {
            // The old constraints are dropped first; the columns themselves stay as they are, and
            // only the table they reference changes.
            DropForeignKey("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "dbo.Firms");
            // Adding each constraint checks existing rows, so every non-null value in the column
            // must already exist in Vendors.ServiceDbId or the step fails; false means deleting a
            // still-referenced vendor is refused rather than cascaded.
            AddForeignKey("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "dbo.Vendors", "ServiceDbId", false);
            AddForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Vendors", "ServiceDbId", false);
            AddForeignKey("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "dbo.Vendors", "ServiceDbId", false);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "dbo.Vendors");
            DropForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Vendors");
            DropForeignKey("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "dbo.Vendors");
            // The same check runs in reverse: values written against Vendors must also match
            // Firms.ServiceDbId.
            AddForeignKey("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "dbo.Firms", "ServiceDbId", false);
            AddForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Firms", "ServiceDbId", false);
            AddForeignKey("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "dbo.Firms", "ServiceDbId", false);
        }
    }
}
