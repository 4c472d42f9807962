/*
 * Entity Framework migration that adds twelve nullable columns to dbo.PurchaseOrderItems and makes
 * PurchaseOrders.JobSdbId and PurchaseOrderItems.PurchaseOrderItemType nullable. JobSdbId carries
 * an index and a foreign key to dbo.Jobs.ServiceDbId, so both are dropped before the column is
 * altered and recreated afterwards. Down undoes every step in reverse, restoring the non-null
 * columns and a cascading key.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PurchaseOrderSMExpansion : DbMigration
    {
        public override void Up()
        {
            // The key and index go first so that altering JobSdbId is not blocked by objects that
            // depend on it.
            DropForeignKey("dbo.PurchaseOrders", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.PurchaseOrders", new[] { "JobSdbId" });
            AddColumn("dbo.PurchaseOrderItems", "Recieved", c => c.Boolean());
            AddColumn("dbo.PurchaseOrderItems", "InUseMonth", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderItems", "InUseBatchId", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "AddedMonth", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderItems", "AddedBatchId", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "SmCompany", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "SmWorkOrder", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "SmScope", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "SmPhaseGroup", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "SmPhase", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "SmJcCostType", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "SmCostType", c => c.Int());
            AlterColumn("dbo.PurchaseOrders", "JobSdbId", c => c.Int());
            AlterColumn("dbo.PurchaseOrderItems", "PurchaseOrderItemType", c => c.Int());
            CreateIndex("dbo.PurchaseOrders", "JobSdbId");
            // Recreated without cascadeDelete, unlike the key that Down restores, so deleting a
            // referenced Jobs row is refused rather than removing its purchase orders.
            AddForeignKey("dbo.PurchaseOrders", "JobSdbId", "dbo.Jobs", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PurchaseOrders", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.PurchaseOrders", new[] { "JobSdbId" });
            // Restoring NOT NULL needs a value in every existing row, so a single item or order
            // saved with null here after Up makes this step fail.
            AlterColumn("dbo.PurchaseOrderItems", "PurchaseOrderItemType", c => c.Int(nullable: false));
            AlterColumn("dbo.PurchaseOrders", "JobSdbId", c => c.Int(nullable: false));
            // Dropping these columns discards whatever was written to them since Up ran.
            DropColumn("dbo.PurchaseOrderItems", "SmCostType");
            DropColumn("dbo.PurchaseOrderItems", "SmJcCostType");
            DropColumn("dbo.PurchaseOrderItems", "SmPhase");
            DropColumn("dbo.PurchaseOrderItems", "SmPhaseGroup");
            DropColumn("dbo.PurchaseOrderItems", "SmScope");
            DropColumn("dbo.PurchaseOrderItems", "SmWorkOrder");
            DropColumn("dbo.PurchaseOrderItems", "SmCompany");
            DropColumn("dbo.PurchaseOrderItems", "AddedBatchId");
            DropColumn("dbo.PurchaseOrderItems", "AddedMonth");
            DropColumn("dbo.PurchaseOrderItems", "InUseBatchId");
            DropColumn("dbo.PurchaseOrderItems", "InUseMonth");
            DropColumn("dbo.PurchaseOrderItems", "Recieved");
            // Restored with cascadeDelete, matching the schema that Up started from.
            CreateIndex("dbo.PurchaseOrders", "JobSdbId");
            AddForeignKey("dbo.PurchaseOrders", "JobSdbId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
        }
    }
}
