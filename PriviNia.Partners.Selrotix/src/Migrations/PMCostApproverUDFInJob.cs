/*
 * Adds a nullable, unbounded string ProjectManagerCostApprover column to Jobs and drops it on
 * rollback; ApprovedFieldInApInvoiceVp later removes it.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PMCostApproverUDFInJob : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Jobs", "ProjectManagerCostApprover", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Jobs", "ProjectManagerCostApprover");
        }
    }
}
