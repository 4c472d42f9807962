/*
 * Adds a non-null subcontractor-invoice flag to JobCosts and two string columns, PO and SL, to
 * JobCostDetails; Down drops the same columns in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddingSubInvoiceBool : DbMigration
    {
        public override void Up()
        {
            // The false default gives existing rows a value for the non-nullable column.
            AddColumn("dbo.JobCosts", "IsSubcontractorInvoice", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.JobCostDetails", "PO", c => c.String());
            AddColumn("dbo.JobCostDetails", "SL", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.JobCostDetails", "SL");
            DropColumn("dbo.JobCostDetails", "PO");
            DropColumn("dbo.JobCosts", "IsSubcontractorInvoice");
        }
    }
}
