/*
 * Changes the database schema in one step. It detaches subcontract items from vendors, creates
 * tables for purchase order and subcontract change orders, adds many columns to pending change
 * orders, links purchase order items to vendors and subcontract items to subcontract change
 * orders, and then drops the columns that are no longer used. Entity Framework runs Up to apply
 * these changes and Down to undo them. The partial class's other half supplies the migration Id
 * and the resource-stored Target model that the migrator uses to order and check this step. Down
 * undoes Up's steps in roughly the reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class GettingRidOfUneededFields : DbMigration
    {
        /// <summary>
        /// Operations are queued in call order and run in that order, so each step below depends on
        /// the ones before it having already run.
        /// </summary>
        public override void Up()
        {
            // The foreign key and then its index must go before SupplierSdbId itself is dropped at
            // the end of Up, because the database refuses to drop a column that a constraint or
            // index still references.
            DropForeignKey("dbo.SubcontractItems", "SupplierSdbId", "dbo.Vendors");
            DropIndex("dbo.SubcontractItems", new[] { "SupplierSdbId" });
            // Rows get an identity key. JobSdbId cascades, so deleting a Job also deletes its
            // purchase order change orders. PurchaseOrderSdbId has no cascade, so deleting a
            // purchase order that change orders still reference is blocked. Both foreign key
            // columns are nullable, so a change order can exist with no job or order.
            CreateTable(
                "dbo.PurchaseOrderChangeOrders",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ProjectCode = c.String(),
                        Company = c.Int(nullable: false),
                        PurchaseOrder = c.String(),
                        ChangeOrder = c.Int(nullable: false),
                        Vendor = c.String(),
                        Subject = c.String(),
                        OrderDate = c.DateTime(),
                        Description = c.String(),
                        VendorName = c.String(),
                        ProposalReceivedDate = c.DateTime(),
                        IssueDate = c.DateTime(),
                        Date1 = c.DateTime(),
                        Date2 = c.DateTime(),
                        Total = c.String(),
                        IsSelected = c.Boolean(nullable: false),
                        PreparedBy = c.String(),
                        Notes = c.String(),
                        OriginalAmount = c.Int(nullable: false),
                        BilledAmount = c.Int(),
                        ApprovedChangeOrders = c.Int(nullable: false),
                        DistributableCost = c.Int(nullable: false),
                        TodoDate = c.DateTime(nullable: false),
                        VoidDate = c.DateTime(nullable: false),
                        JobSdbId = c.Int(),
                        PurchaseOrderSdbId = c.Int(),
                        IsVoid = c.Boolean(nullable: false),
                        VcsId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId, cascadeDelete: true)
                .ForeignKey("dbo.PurchaseOrders", t => t.PurchaseOrderSdbId)
                .Index(t => t.JobSdbId)
                .Index(t => t.PurchaseOrderSdbId);
            
            CreateTable(
                "dbo.SubcontractChangeOrders",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ProjectCode = c.String(),
                        Company = c.Int(nullable: false),
                        Subcontract = c.String(),
                        OrderDate = c.DateTime(),
                        Vendor = c.String(),
                        Subject = c.String(),
                        ChangeOrder = c.Int(nullable: false),
                        Description = c.String(),
                        VendorName = c.String(),
                        IsSelected = c.Boolean(nullable: false),
                        PreparedBy = c.String(),
                        Notes = c.String(),
                        ProposalReceivedDate = c.DateTime(),
                        IssueDate = c.DateTime(),
                        Date1 = c.DateTime(),
                        Date2 = c.DateTime(),
                        Total = c.String(),
                        OriginalAmount = c.Int(),
                        BilledAmount = c.Int(nullable: false),
                        ApprovedChangeOrders = c.Int(nullable: false),
                        DistributableCost = c.Int(nullable: false),
                        TodoDate = c.DateTime(nullable: false),
                        VoidDate = c.DateTime(nullable: false),
                        JobSdbId = c.Int(),
                        SubcontractSdbId = c.Int(),
                        IsVoid = c.Boolean(nullable: false),
                        VcsId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId, cascadeDelete: true)
                .ForeignKey("dbo.Subcontracts", t => t.SubcontractSdbId)
                .Index(t => t.SubcontractSdbId)
                .Index(t => t.JobSdbId);
            
            // Added columns are nullable unless marked nullable: false. In that case existing rows
            // need a value the database can supply, so watch those lines when the tables already
            // hold data.
            AddColumn("dbo.JcOriginalEstimates", "PhaseCode", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "Company", c => c.Int());
            AddColumn("dbo.PendingChangeOrders", "ProjectCode", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "PCOType", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "Contract", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "Date1", c => c.DateTime());
            AddColumn("dbo.PendingChangeOrders", "Date2", c => c.DateTime());
            AddColumn("dbo.PendingChangeOrders", "Date3", c => c.DateTime());
            AddColumn("dbo.PendingChangeOrders", "IntExt", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "Details", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "Reference", c => c.String());
            // The next four columns and PricingMethod are non-nullable, unlike the rest of the new
            // PendingChangeOrders columns.
            AddColumn("dbo.PendingChangeOrders", "InitiatedBy", c => c.Int(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "Priority", c => c.Int(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "BudgetType", c => c.Boolean(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "SubType", c => c.Boolean(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "ContractType", c => c.Boolean(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "POType", c => c.Boolean(nullable: false));
            AddColumn("dbo.PendingChangeOrders", "ResponsiblePerson", c => c.Int());
            AddColumn("dbo.PendingChangeOrders", "DateCreated", c => c.DateTime());
            AddColumn("dbo.PendingChangeOrders", "ResponsibleFirm", c => c.Int());
            AddColumn("dbo.PendingChangeOrders", "PricingMethod", c => c.Int(nullable: false));
            AddColumn("dbo.PurchaseOrderItems", "VendorSdbId", c => c.Int());
            AddColumn("dbo.PurchaseOrders", "PurchaseOrderNumber", c => c.String());
            // The column is added here, but its index and foreign key to SubcontractChangeOrders
            // are only created after the table above exists and the column is in place.
            AddColumn("dbo.SubcontractItems", "SubcontractChangeOrderSdbId", c => c.Int());
            // Changes the column's type. The change relies on the database converting the values
            // already stored in it, so rows that cannot convert make the migration fail. Down
            // turns all three columns back into strings.
            AlterColumn("dbo.PendingChangeOrders", "Issue", c => c.Int());
            AlterColumn("dbo.PurchaseOrders", "Approved", c => c.Boolean());
            AlterColumn("dbo.PurchaseOrders", "Purge", c => c.Boolean());
            // Indexes come before foreign keys. This mirrors the order Entity Framework generates
            // and gives each key column its own index.
            CreateIndex("dbo.PurchaseOrderItems", "VendorSdbId");
            CreateIndex("dbo.SubcontractItems", "SubcontractChangeOrderSdbId");
            AddForeignKey("dbo.PurchaseOrderItems", "VendorSdbId", "dbo.Vendors", "ServiceDbId");
            AddForeignKey("dbo.SubcontractItems", "SubcontractChangeOrderSdbId", "dbo.SubcontractChangeOrders", "ServiceDbId");
            // The columns are dropped last, once no index or key still refers to any of them.
            // Their data is lost, and Down re-creates them empty.
            DropColumn("dbo.JcOriginalEstimates", "Phase");
            DropColumn("dbo.JcOriginalEstimates", "ItemUnitFlag");
            DropColumn("dbo.JcOriginalEstimates", "PhaseUnitFlag");
            DropColumn("dbo.JcOriginalEstimates", "BuyOut");
            DropColumn("dbo.JcOriginalEstimates", "Plugged");
            DropColumn("dbo.PendingChangeOrders", "Type");
            DropColumn("dbo.PurchaseOrderItems", "BatchTransType");
            DropColumn("dbo.PurchaseOrderItems", "BatchTransTypeChangeDate");
            DropColumn("dbo.PurchaseOrders", "PuchaseOrderNumber");
            DropColumn("dbo.SubcontractItems", "SupplierSdbId");
        }
        
        /// <summary>
        /// Undoes Up, so that the schema matches the previous migration's model.
        /// </summary>
        public override void Down()
        {
            // Re-adds the dropped columns first. SupplierSdbId has to exist again before its index
            // and foreign key are restored at the end of Down.
            AddColumn("dbo.SubcontractItems", "SupplierSdbId", c => c.Int());
            AddColumn("dbo.PurchaseOrders", "PuchaseOrderNumber", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "BatchTransTypeChangeDate", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderItems", "BatchTransType", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "Type", c => c.String());
            // These are re-created as non-nullable booleans, so existing rows need a value the
            // database can supply. The original flag values are not restored.
            AddColumn("dbo.JcOriginalEstimates", "Plugged", c => c.Boolean(nullable: false));
            AddColumn("dbo.JcOriginalEstimates", "BuyOut", c => c.Boolean(nullable: false));
            AddColumn("dbo.JcOriginalEstimates", "PhaseUnitFlag", c => c.Boolean(nullable: false));
            AddColumn("dbo.JcOriginalEstimates", "ItemUnitFlag", c => c.Boolean(nullable: false));
            AddColumn("dbo.JcOriginalEstimates", "Phase", c => c.String());
            // All foreign keys pointing into or out of the two new tables are dropped before their
            // indexes and before the tables. Otherwise the DropTable calls would fail on the
            // remaining constraints.
            DropForeignKey("dbo.SubcontractItems", "SubcontractChangeOrderSdbId", "dbo.SubcontractChangeOrders");
            DropForeignKey("dbo.SubcontractChangeOrders", "SubcontractSdbId", "dbo.Subcontracts");
            DropForeignKey("dbo.SubcontractChangeOrders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PurchaseOrderItems", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.PurchaseOrderChangeOrders", "PurchaseOrderSdbId", "dbo.PurchaseOrders");
            DropForeignKey("dbo.PurchaseOrderChangeOrders", "JobSdbId", "dbo.Jobs");
            // Indexes are dropped after their constraints and before their columns or tables are
            // removed.
            DropIndex("dbo.SubcontractItems", new[] { "SubcontractChangeOrderSdbId" });
            DropIndex("dbo.SubcontractChangeOrders", new[] { "JobSdbId" });
            DropIndex("dbo.SubcontractChangeOrders", new[] { "SubcontractSdbId" });
            DropIndex("dbo.PurchaseOrderItems", new[] { "VendorSdbId" });
            DropIndex("dbo.PurchaseOrderChangeOrders", new[] { "PurchaseOrderSdbId" });
            DropIndex("dbo.PurchaseOrderChangeOrders", new[] { "JobSdbId" });
            // Going back to strings accepts any existing value, so this direction of the type
            // change does not fail on the data.
            AlterColumn("dbo.PurchaseOrders", "Purge", c => c.String());
            AlterColumn("dbo.PurchaseOrders", "Approved", c => c.String());
            AlterColumn("dbo.PendingChangeOrders", "Issue", c => c.String());
            // Columns added by Up are removed only after their indexes and keys are gone.
            DropColumn("dbo.SubcontractItems", "SubcontractChangeOrderSdbId");
            DropColumn("dbo.PurchaseOrders", "PurchaseOrderNumber");
            DropColumn("dbo.PurchaseOrderItems", "VendorSdbId");
            DropColumn("dbo.PendingChangeOrders", "PricingMethod");
            DropColumn("dbo.PendingChangeOrders", "ResponsibleFirm");
            DropColumn("dbo.PendingChangeOrders", "DateCreated");
            DropColumn("dbo.PendingChangeOrders", "ResponsiblePerson");
            DropColumn("dbo.PendingChangeOrders", "POType");
            DropColumn("dbo.PendingChangeOrders", "ContractType");
            DropColumn("dbo.PendingChangeOrders", "SubType");
            DropColumn("dbo.PendingChangeOrders", "BudgetType");
            DropColumn("dbo.PendingChangeOrders", "Priority");
            DropColumn("dbo.PendingChangeOrders", "InitiatedBy");
            DropColumn("dbo.PendingChangeOrders", "Reference");
            DropColumn("dbo.PendingChangeOrders", "Details");
            DropColumn("dbo.PendingChangeOrders", "IntExt");
            DropColumn("dbo.PendingChangeOrders", "Date3");
            DropColumn("dbo.PendingChangeOrders", "Date2");
            DropColumn("dbo.PendingChangeOrders", "Date1");
            DropColumn("dbo.PendingChangeOrders", "Contract");
            DropColumn("dbo.PendingChangeOrders", "PCOType");
            DropColumn("dbo.PendingChangeOrders", "ProjectCode");
            DropColumn("dbo.PendingChangeOrders", "Company");
            DropColumn("dbo.JcOriginalEstimates", "PhaseCode");
            DropTable("dbo.SubcontractChangeOrders");
            DropTable("dbo.PurchaseOrderChangeOrders");
            // Restores the vendor link that Up removed. Every existing subcontract item has
            // SupplierSdbId null at this point, so the new foreign key is satisfied.
            CreateIndex("dbo.SubcontractItems", "SupplierSdbId");
            AddForeignKey("dbo.SubcontractItems", "SupplierSdbId", "dbo.Vendors", "ServiceDbId");
        }
    }
}
