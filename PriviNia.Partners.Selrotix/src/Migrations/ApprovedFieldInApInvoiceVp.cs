/*
 * Adds an Approved flag to ApInvoiceVps and drops the Jobs column that PMCostApproverUDFInJob
 * added; Down restores that column's schema but not its values.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ApprovedFieldInApInvoiceVp : DbMigration
    {
        public override void Up()
        {
            // Non-nullable with a default of false, so existing rows read as not approved.
            AddColumn("dbo.ApInvoiceVps", "Approved", c => c.Boolean(nullable: false, defaultValue: false));
            DropColumn("dbo.Jobs", "ProjectManagerCostApprover");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Jobs", "ProjectManagerCostApprover", c => c.String());
            DropColumn("dbo.ApInvoiceVps", "Approved");
        }
    }
}
