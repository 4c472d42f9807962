/*
 * Creates a CostTypes table and links AP invoice line items to cost codes and cost types through
 * two nullable, indexed foreign key columns. Down undoes these steps in reverse order: foreign
 * keys before indexes, indexes before columns, and the CostTypes table last, because the CostType
 * foreign key refers to it.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddJobCostStuffToApInvoices : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity primary key; Id is a separate string capped at 128
            // characters and is not part of the key.
            CreateTable(
                "dbo.CostTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Code = c.String(),
                        Description = c.String(),
                        IsTaxLabor = c.Int(nullable: false),
                        DateTimeAdded = c.DateTime(nullable: false),
                        DateTimeChanged = c.DateTime(nullable: false),
                        ChangedBy = c.Int(),
                        Id = c.String(maxLength: 128),
                        IsJobCost = c.Boolean(nullable: false),
                        CompCode1 = c.String(),
                        CompCode2 = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Both columns are nullable ints, so existing line items get NULL and the foreign keys
            // can be added without matching rows.
            AddColumn("dbo.ApInvoiceLineItems", "CostCode_ServiceDbId", c => c.Int());
            AddColumn("dbo.ApInvoiceLineItems", "CostType_ServiceDbId", c => c.Int());
            CreateIndex("dbo.ApInvoiceLineItems", "CostCode_ServiceDbId");
            CreateIndex("dbo.ApInvoiceLineItems", "CostType_ServiceDbId");
            // dbo.CostCodes is not created in Up, so it must already exist with a ServiceDbId
            // column before this runs.
            AddForeignKey("dbo.ApInvoiceLineItems", "CostCode_ServiceDbId", "dbo.CostCodes", "ServiceDbId");
            AddForeignKey("dbo.ApInvoiceLineItems", "CostType_ServiceDbId", "dbo.CostTypes", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ApInvoiceLineItems", "CostType_ServiceDbId", "dbo.CostTypes");
            DropForeignKey("dbo.ApInvoiceLineItems", "CostCode_ServiceDbId", "dbo.CostCodes");
            DropIndex("dbo.ApInvoiceLineItems", new[] { "CostType_ServiceDbId" });
            DropIndex("dbo.ApInvoiceLineItems", new[] { "CostCode_ServiceDbId" });
            DropColumn("dbo.ApInvoiceLineItems", "CostType_ServiceDbId");
            DropColumn("dbo.ApInvoiceLineItems", "CostCode_ServiceDbId");
            DropTable("dbo.CostTypes");
        }
    }
}
