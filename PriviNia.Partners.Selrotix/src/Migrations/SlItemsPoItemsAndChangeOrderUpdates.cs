/*
 * Rolls the schema back by rebuilding the older flat columns on the subcontract and purchase-order
 * item and change-order tables and removing the tables, keys and columns that replaced them. Down
 * runs in five phases whose order is load-bearing. First it re-adds the old columns. Next it drops
 * every foreign key and then every index that touches a column or table about to change. Then it
 * alters column nullability and drops the newer columns and six tables. Finally it recreates the
 * indexes and foreign keys of the older shape, which need the columns added in the first phase.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class SlItemsPoItemsAndChangeOrderUpdates : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Everything here goes through DbMigration's operation methods, which Entity Framework
        /// turns into SQL in call order. Each later phase depends on an earlier one. Columns must
        /// exist before CreateIndex and AddForeignKey at the end can use them. Constraints must be
        /// gone before the columns and tables they cover are altered or dropped. Data held only in
        /// dropped columns or tables is discarded. Re-added columns start out null, or hold a type
        /// default where they are non-nullable.
        /// </summary>
        public override void Down()
        {
            // Phase one restores the SubcontractItems columns. VendorSdbId, UnitOfMeasureSdbId,
            // SubcontractChangeOrderSdbId and PhaseMasterSdbId are only plain nullable ints at
            // this point. They get their indexes and foreign keys after the newer structures are
            // torn down. Because they are added empty, every row holds NULL, so the foreign keys
            // added later pass their check on existing data.
            AddColumn("dbo.SubcontractItems", "VendorSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "UnitOfMeasureSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "UnitOfMeasureKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "SubcontractChangeOrderSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "PhaseMasterSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "IncludePCO", c => c.Boolean());
            AddColumn("dbo.SubcontractItems", "IntFlag", c => c.Boolean());
            AddColumn("dbo.SubcontractItems", "ApprovalTransactionNumber", c => c.Int());
            AddColumn("dbo.SubcontractItems", "SubcontractApprovalMonth", c => c.DateTime());
            AddColumn("dbo.SubcontractItems", "SendFlag", c => c.Boolean());
            AddColumn("dbo.SubcontractItems", "InterfaceDate", c => c.DateTime());
            AddColumn("dbo.SubcontractItems", "SupplierCode", c => c.Int());
            AddColumn("dbo.SubcontractItems", "SubcontractorChangeOrderNumber", c => c.Int());
            AddColumn("dbo.SubcontractItems", "CleanApprovedChangeItem", c => c.String(maxLength: 1));
            AddColumn("dbo.SubcontractItems", "ApprovedChangeItem", c => c.String(maxLength: 1));
            AddColumn("dbo.SubcontractItems", "CleanApprovedChangeOrderNumber", c => c.String(maxLength: 5));
            AddColumn("dbo.SubcontractItems", "ApprovedChangeOrderNumber", c => c.String(maxLength: 5));
            AddColumn("dbo.SubcontractItems", "PotentialChangeItem", c => c.String(maxLength: 1));
            AddColumn("dbo.SubcontractItems", "Sequence", c => c.Int());
            // Decimal(precision: 18, scale: 2) stores at most 16 digits before the point and 2
            // after. A value such as 12.345 written later is rounded by SQL Server to 12.35 on
            // conversion.
            AddColumn("dbo.SubcontractItems", "UnitCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "Units", c => c.Decimal(precision: 18, scale: 2));
            // Amount is non-nullable and no defaultValue is given, so existing rows need a value
            // when the column appears. EF6's SQL Server generator supplies the CLR default for
            // that, here 0.00. The same applies to the other nullable: false columns added in this
            // phase.
            AddColumn("dbo.SubcontractItems", "Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "SubcontractItemDescription", c => c.String(maxLength: 30));
            // SubcontractCompany and RecordType (below) are the only non-nullable ints re-added to
            // SubcontractItems. Existing rows therefore begin with 0 in both.
            AddColumn("dbo.SubcontractItems", "SubcontractCompany", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractItems", "VendorCode", c => c.Int());
            AddColumn("dbo.SubcontractItems", "Phase", c => c.String(maxLength: 20));
            AddColumn("dbo.SubcontractItems", "CleanPCO", c => c.String(maxLength: 10));
            AddColumn("dbo.SubcontractItems", "PCO", c => c.String(maxLength: 10));
            AddColumn("dbo.SubcontractItems", "PCOType", c => c.String(maxLength: 10));
            AddColumn("dbo.SubcontractItems", "CostType", c => c.Int());
            AddColumn("dbo.SubcontractItems", "RecordType", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractItems", "CleanProjectCode", c => c.String(maxLength: 16));
            AddColumn("dbo.SubcontractItems", "ProjectCode", c => c.String(maxLength: 16));
            // Phase one continues on SubcontractChangeOrders. Only ReadyForAcctg,
            // SubcontractCompany and SubcontractChangeOrderCode are non-nullable. The rest accept
            // NULL, which every existing row gets.
            AddColumn("dbo.SubcontractChangeOrders", "DocType", c => c.String(maxLength: 15));
            AddColumn("dbo.SubcontractChangeOrders", "DateApproved", c => c.DateTime());
            AddColumn("dbo.SubcontractChangeOrders", "DateReceived", c => c.DateTime());
            AddColumn("dbo.SubcontractChangeOrders", "DateDueBack", c => c.DateTime());
            AddColumn("dbo.SubcontractChangeOrders", "DateSent", c => c.DateTime());
            AddColumn("dbo.SubcontractChangeOrders", "ApprovedBy", c => c.String(maxLength: 10));
            // ReadyForAcctg is a non-nullable bool, so every existing change order starts out
            // false after rollback.
            AddColumn("dbo.SubcontractChangeOrders", "ReadyForAcctg", c => c.Boolean(nullable: false));
            AddColumn("dbo.SubcontractChangeOrders", "Details", c => c.String(maxLength: 30));
            AddColumn("dbo.SubcontractChangeOrders", "SubcontractCompany", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractChangeOrders", "Reference", c => c.String(maxLength: 60));
            AddColumn("dbo.SubcontractChangeOrders", "Status", c => c.String(maxLength: 1));
            AddColumn("dbo.SubcontractChangeOrders", "Date", c => c.DateTime());
            // SubcontractChangeOrderCode is a non-nullable int with no default given, so existing
            // rows all start at 0. Nothing in this method adds a uniqueness rule on it.
            AddColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderCode", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractChangeOrders", "CleanProjectNumber", c => c.String(maxLength: 16));
            AddColumn("dbo.SubcontractChangeOrders", "ProjectNumber", c => c.String(maxLength: 16));
            // Phase one for PurchaseOrderItems. VendorSdbId and PurchaseOrderChangeOrderSdbId are
            // the two columns that later receive an index and a foreign key, to Vendors and to
            // PurchaseOrderChangeOrders respectively.
            AddColumn("dbo.PurchaseOrderItems", "VendorSdbId", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderNumber", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "Supplier", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "PurchaseOrderBatchMonth", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderItems", "PurchaseOrderTransaction", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "InterfacedFlag", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "RequisitionLine", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "InventoryCompany", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "Quote", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "MaterialSalesCompany", c => c.Int());
            // On PurchaseOrderItems, SendFlag is non-nullable. The SubcontractItems column of the
            // same name, added above, is nullable. The two are not interchangeable when mapping or
            // copying values.
            AddColumn("dbo.PurchaseOrderItems", "SendFlag", c => c.Boolean(nullable: false));
            AddColumn("dbo.PurchaseOrderItems", "InterfaceDate", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderItems", "RequiredDate", c => c.DateTime());
            // Amount, ItemCountBy, UnitCost and Units are all non-nullable here, unlike the
            // nullable UnitCost and Units on SubcontractItems. Existing rows start at 0 in each.
            AddColumn("dbo.PurchaseOrderItems", "Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PurchaseOrderItems", "ItemCountBy", c => c.Int(nullable: false));
            AddColumn("dbo.PurchaseOrderItems", "UnitCost", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PurchaseOrderItems", "Units", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PurchaseOrderItems", "UnitOfMeasure", c => c.String(maxLength: 30));
            AddColumn("dbo.PurchaseOrderItems", "MaterialOrderItem", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "MaterialOrder", c => c.String(maxLength: 10));
            AddColumn("dbo.PurchaseOrderItems", "Recieved", c => c.Boolean(nullable: false));
            AddColumn("dbo.PurchaseOrderItems", "PurchaseOrderCompany", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "VendorCode", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "VendorGroup", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "MaterialOption", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "MaterialDescription", c => c.String(maxLength: 30));
            AddColumn("dbo.PurchaseOrderItems", "MaterialGroup", c => c.Int());
            AddColumn("dbo.PurchaseOrderItems", "CleanApprovedChangeOrderItem", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "ApprovedChangeOrderItem", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "CleanApprovedChangeOrder", c => c.String(maxLength: 5));
            AddColumn("dbo.PurchaseOrderItems", "ApprovedChangeOrder", c => c.String(maxLength: 5));
            AddColumn("dbo.PurchaseOrderItems", "CleanPendingChangeOrderItem", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "PendingChangeOrderItem", c => c.String(maxLength: 1));
            AddColumn("dbo.PurchaseOrderItems", "CleanPendingChangeOrder", c => c.String(maxLength: 5));
            AddColumn("dbo.PurchaseOrderItems", "PendingChangeOrder", c => c.String(maxLength: 5));
            AddColumn("dbo.PurchaseOrderItems", "PendingChangeOrderType", c => c.String(maxLength: 5));
            // RecordType and Sequence are non-nullable on PurchaseOrderItems. On SubcontractItems
            // only RecordType is non-nullable and Sequence accepts NULL.
            AddColumn("dbo.PurchaseOrderItems", "RecordType", c => c.Int(nullable: false));
            AddColumn("dbo.PurchaseOrderItems", "Sequence", c => c.Int(nullable: false));
            // JobSdbId is re-added as a non-nullable int and becomes the target of a cascading
            // foreign key to Jobs at the end of Down. Creating that key checks existing rows, so
            // each row's JobSdbId must then match a Jobs.ServiceDbId.
            AddColumn("dbo.PurchaseOrderChangeOrders", "JobSdbId", c => c.Int(nullable: false));
            AddColumn("dbo.PurchaseOrderChangeOrders", "DocType", c => c.String(maxLength: 15));
            AddColumn("dbo.PurchaseOrderChangeOrders", "ReadyBy", c => c.String(maxLength: 10));
            AddColumn("dbo.PurchaseOrderChangeOrders", "ReadyForAcctg", c => c.Boolean(nullable: false));
            AddColumn("dbo.PurchaseOrderChangeOrders", "DateApproved", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderChangeOrders", "DateReceived", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderChangeOrders", "DateDueBack", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderChangeOrders", "DateSent", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderChangeOrders", "Reference", c => c.String(maxLength: 60));
            // Status is the only re-added string column declared nullable: false. Existing rows
            // need a value, so they start from the string type's default rather than NULL.
            AddColumn("dbo.PurchaseOrderChangeOrders", "Status", c => c.String(nullable: false, maxLength: 1));
            AddColumn("dbo.PurchaseOrderChangeOrders", "Date", c => c.DateTime());
            AddColumn("dbo.PurchaseOrderChangeOrders", "Details", c => c.String(maxLength: 30));
            AddColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderCompany", c => c.Int(nullable: false));
            AddColumn("dbo.PurchaseOrderChangeOrders", "CleanProjectCode", c => c.String(maxLength: 16));
            AddColumn("dbo.PurchaseOrderChangeOrders", "ProjectCode", c => c.String(maxLength: 16));
            // Phase two drops foreign keys before any index, column or table change. SQL Server
            // refuses to drop a column or table, or alter a column, while a constraint still
            // references it. The two JobSdbId keys dropped here are recreated unchanged in meaning
            // at the end, after their columns are altered.
            DropForeignKey("dbo.SubcontractItems", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.SubcontractChangeOrders", "JobSdbId", "dbo.Jobs");
            // These keys leave PMSubcontractItems and PMSubcontractChangeOrders. Removing them,
            // including the link from PMSubcontractItems to PMSubcontractChangeOrders, is what
            // lets DropTable remove both tables later in either order.
            DropForeignKey("dbo.PMSubcontractItems", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.PMSubcontractItems", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures");
            DropForeignKey("dbo.PMSubcontractItems", "SubcontractChangeOrderSdbId", "dbo.PMSubcontractChangeOrders");
            DropForeignKey("dbo.PMSubcontractChangeOrders", "SubcontractSdbId", "dbo.Subcontracts");
            DropForeignKey("dbo.PMSubcontractChangeOrders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PMSubcontractItems", "SubcontractSdbId", "dbo.Subcontracts");
            DropForeignKey("dbo.PMSubcontractItems", "PhaseMasterSdbId", "dbo.Phases");
            DropForeignKey("dbo.PMSubcontractItems", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.PMSubcontractItems", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PMSubcontractItems", "CostTypeSdbId", "dbo.CostTypes");
            // This removes the link from SubcontractChangeOrders to SubcontractItems through the
            // column spelled SubcontractItemtSdbId. After rollback the relationship runs the other
            // way: SubcontractItems.SubcontractChangeOrderSdbId references
            // SubcontractChangeOrders, added near the end.
            DropForeignKey("dbo.SubcontractChangeOrders", "SubcontractItemtSdbId", "dbo.SubcontractItems");
            // The header table's own keys to Subcontracts and Jobs go first. The next line removes
            // the incoming key from SubcontractChangeOrders, so nothing references
            // SubcontractChangeOrderHeaders when it is dropped.
            DropForeignKey("dbo.SubcontractChangeOrderHeaders", "SubcontractSdbId", "dbo.Subcontracts");
            DropForeignKey("dbo.SubcontractChangeOrderHeaders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.SubcontractChangeOrders", "SubcontractChangeOrderHeader_ServiceDbId", "dbo.SubcontractChangeOrderHeaders");
            DropForeignKey("dbo.SubcontractChangeOrders", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.SubcontractChangeOrders", "CostTypeSdbId", "dbo.CostTypes");
            // These are the purchase-order counterparts of the PMSubcontract drops above. They
            // clear every key on PMPurchaseOrderItems and PMPurchaseOrderChangeOrders so both
            // tables can be dropped.
            DropForeignKey("dbo.PMPurchaseOrderItems", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.PMPurchaseOrderItems", "PurchaseOrderChangeOrderSdbId", "dbo.PMPurchaseOrderChangeOrders");
            DropForeignKey("dbo.PMPurchaseOrderChangeOrders", "PurchaseOrderSdbId", "dbo.PurchaseOrders");
            DropForeignKey("dbo.PMPurchaseOrderChangeOrders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PMPurchaseOrderItems", "PurchaseOrderSdbId", "dbo.PurchaseOrders");
            DropForeignKey("dbo.PMPurchaseOrderItems", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.PMPurchaseOrderItems", "CostTypeSdbId", "dbo.CostTypes");
            // This drops the link from PurchaseOrderChangeOrders to PurchaseOrderItems. After
            // rollback the direction reverses: PurchaseOrderItems.PurchaseOrderChangeOrderSdbId
            // references PurchaseOrderChangeOrders, added on the last lines.
            DropForeignKey("dbo.PurchaseOrderChangeOrders", "PurchaseOrderItemSdbId", "dbo.PurchaseOrderItems");
            // The keys on PurchaseOrderChangeOrderHeaders and the incoming one from
            // PurchaseOrderChangeOrders are removed so the header table can be dropped without a
            // referencing constraint.
            DropForeignKey("dbo.PurchaseOrderChangeOrderHeaders", "PurchaseOrderSdbId", "dbo.PurchaseOrders");
            DropForeignKey("dbo.PurchaseOrderChangeOrderHeaders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeader_ServiceDbId", "dbo.PurchaseOrderChangeOrderHeaders");
            // Phase three drops indexes, after the keys that used them are gone. Indexes given as
            // a column array are looked up by EF's default naming, IX_ followed by the column
            // names. Each one here sits on a column or table that is later dropped or altered.
            DropIndex("dbo.PMSubcontractChangeOrders", new[] { "JobSdbId" });
            DropIndex("dbo.PMSubcontractChangeOrders", new[] { "SubcontractSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "CostTypeSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "VendorSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "UnitOfMeasureSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "SubcontractChangeOrderSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "SubcontractSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "PhaseMasterSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.PMSubcontractItems", new[] { "JobSdbId" });
            // The JobSdbId index on SubcontractItems is dropped only so the column can be altered
            // to non-nullable below. It is recreated under the same default name near the end.
            DropIndex("dbo.SubcontractItems", new[] { "JobSdbId" });
            DropIndex("dbo.SubcontractChangeOrderHeaders", new[] { "SubcontractSdbId" });
            DropIndex("dbo.SubcontractChangeOrderHeaders", new[] { "JobSdbId" });
            // This index was created with an explicit name, so it is dropped by name rather than
            // by column list. Both header tables carry an index of this name, which SQL Server
            // allows because index names are scoped per table.
            DropIndex("dbo.SubcontractChangeOrderHeaders", "IX_VPRecordConstraint");
            DropIndex("dbo.SubcontractChangeOrders", new[] { "SubcontractChangeOrderHeader_ServiceDbId" });
            // As with SubcontractItems, this JobSdbId index is removed only for the alter to
            // non-nullable below. It is recreated afterwards.
            DropIndex("dbo.SubcontractChangeOrders", new[] { "JobSdbId" });
            DropIndex("dbo.SubcontractChangeOrders", new[] { "CostTypeSdbId" });
            DropIndex("dbo.SubcontractChangeOrders", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.SubcontractChangeOrders", new[] { "SubcontractItemtSdbId" });
            DropIndex("dbo.PMPurchaseOrderChangeOrders", new[] { "PurchaseOrderSdbId" });
            DropIndex("dbo.PMPurchaseOrderChangeOrders", new[] { "JobSdbId" });
            DropIndex("dbo.PMPurchaseOrderItems", new[] { "VendorSdbId" });
            DropIndex("dbo.PMPurchaseOrderItems", new[] { "CostTypeSdbId" });
            DropIndex("dbo.PMPurchaseOrderItems", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.PMPurchaseOrderItems", new[] { "PurchaseOrderChangeOrderSdbId" });
            DropIndex("dbo.PMPurchaseOrderItems", new[] { "PurchaseOrderSdbId" });
            DropIndex("dbo.PurchaseOrderChangeOrderHeaders", new[] { "PurchaseOrderSdbId" });
            DropIndex("dbo.PurchaseOrderChangeOrderHeaders", new[] { "JobSdbId" });
            DropIndex("dbo.PurchaseOrderChangeOrderHeaders", "IX_VPRecordConstraint");
            DropIndex("dbo.PurchaseOrderChangeOrders", new[] { "PurchaseOrderChangeOrderHeader_ServiceDbId" });
            DropIndex("dbo.PurchaseOrderChangeOrders", new[] { "PurchaseOrderItemSdbId" });
            // Phase four switches columns to non-nullable. Precondition: no existing row may hold
            // NULL in any altered column, or SQL Server rejects the ALTER and the rollback stops
            // at this point. JobSdbId's index and key were dropped above because an indexed or
            // constrained column cannot be altered.
            AlterColumn("dbo.SubcontractItems", "JobSdbId", c => c.Int(nullable: false));
            AlterColumn("dbo.SubcontractItems", "TaxType", c => c.Int(nullable: false));
            // The two retention percentages remain nullable. Only their decimal type is restated,
            // as precision 18 and scale 2.
            AlterColumn("dbo.SubcontractItems", "StoreMaterialsRetPercentage", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.SubcontractItems", "WorkCompleteRetPercentage", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.SubcontractItems", "AddOnPercentage", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.SubcontractItems", "SubcontractItemNumber", c => c.Int(nullable: false));
            // SubcontractChangeOrders.JobSdbId follows the same path as on SubcontractItems. Its
            // key and index were dropped above, it is made non-nullable here, and both are
            // restored at the end with cascade delete on the key.
            AlterColumn("dbo.SubcontractChangeOrders", "JobSdbId", c => c.Int(nullable: false));
            // These two number columns become non-nullable ints, so the same no-NULL precondition
            // applies to every existing item and change-order row.
            AlterColumn("dbo.PurchaseOrderItems", "PurchaseOrderItemNumber", c => c.Int(nullable: false));
            AlterColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderNumber", c => c.Int(nullable: false));
            // Dropping these columns discards their data. Only the columns re-added at the top of
            // Down remain to hold item information after rollback.
            DropColumn("dbo.SubcontractItems", "PmSubcontractKeyId");
            DropColumn("dbo.SubcontractItems", "JobCostRemainingCommitedTax");
            DropColumn("dbo.SubcontractItems", "GSTRate");
            DropColumn("dbo.SubcontractItems", "TaxRate");
            DropColumn("dbo.SubcontractItems", "JobCostCommitedTax");
            DropColumn("dbo.SubcontractItems", "InvoicedTax");
            DropColumn("dbo.SubcontractItems", "CurrentTax");
            DropColumn("dbo.SubcontractItems", "OriginalTax");
            DropColumn("dbo.SubcontractItems", "InvoicedCost");
            DropColumn("dbo.SubcontractItems", "InvoicedUnits");
            DropColumn("dbo.SubcontractItems", "StoredMatls");
            DropColumn("dbo.SubcontractItems", "CurrentCost");
            DropColumn("dbo.SubcontractItems", "CurrentUnitCost");
            DropColumn("dbo.SubcontractItems", "CurrentUnits");
            DropColumn("dbo.SubcontractItems", "OriginalCost");
            DropColumn("dbo.SubcontractItems", "OriginalUnitCost");
            DropColumn("dbo.SubcontractItems", "OriginalUnits");
            DropColumn("dbo.SubcontractItems", "Supplier");
            DropColumn("dbo.SubcontractItems", "GeneralLedgerAccountNumber");
            DropColumn("dbo.SubcontractItems", "GeneralLedgerCompany");
            DropColumn("dbo.SubcontractItems", "Description");
            DropColumn("dbo.SubcontractItems", "CostTypeCode");
            DropColumn("dbo.SubcontractItems", "PhaseCode");
            DropColumn("dbo.SubcontractItems", "CleanJobCode");
            DropColumn("dbo.SubcontractItems", "JobCode");
            DropColumn("dbo.SubcontractItems", "JobCompany");
            DropColumn("dbo.SubcontractItems", "CleanSubcontractNumber");
            // Both header reference columns can be dropped only because the key on
            // SubcontractChangeOrderHeader_ServiceDbId and its index were removed in phases two
            // and three.
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderHeader_ServiceDbId");
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderHeaderSdbId");
            // CostTypeSdbId, JobPhaseSdbId and SubcontractItemtSdbId each had a foreign key and an
            // index dropped earlier. Without those drops these DropColumn calls would fail.
            DropColumn("dbo.SubcontractChangeOrders", "CostTypeSdbId");
            DropColumn("dbo.SubcontractChangeOrders", "CostTypeKeyId");
            DropColumn("dbo.SubcontractChangeOrders", "JobPhaseSdbId");
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractItemtSdbId");
            DropColumn("dbo.SubcontractChangeOrders", "ChangeToJcCommitedTaxAmount");
            DropColumn("dbo.SubcontractChangeOrders", "ChangeToTaxAmount");
            DropColumn("dbo.SubcontractChangeOrders", "InUseBatchId");
            DropColumn("dbo.SubcontractChangeOrders", "PostedDate");
            DropColumn("dbo.SubcontractChangeOrders", "BatchId");
            DropColumn("dbo.SubcontractChangeOrders", "ChangeCurCost");
            DropColumn("dbo.SubcontractChangeOrders", "ChangeCurUnitCost");
            DropColumn("dbo.SubcontractChangeOrders", "ChangeCurUnits");
            DropColumn("dbo.SubcontractChangeOrders", "UnitOfMeasureAbbrev");
            DropColumn("dbo.SubcontractChangeOrders", "ActualDate");
            DropColumn("dbo.SubcontractChangeOrders", "CostTypeNumber");
            DropColumn("dbo.SubcontractChangeOrders", "JobPhaseCode");
            DropColumn("dbo.SubcontractChangeOrders", "JobNumber");
            DropColumn("dbo.SubcontractChangeOrders", "ApprovedChangeOrderNumber");
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderNumber");
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractItemNumber");
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractTransactionNumber");
            DropColumn("dbo.SubcontractChangeOrders", "BatchMonth");
            // Removes the PurchaseOrderItems columns that have no place in the restored shape.
            // None of them had a key or index dropped above, so no earlier step is needed for
            // them.
            DropColumn("dbo.PurchaseOrderItems", "CostTypeKeyId");
            DropColumn("dbo.PurchaseOrderItems", "InvMiscAmt");
            DropColumn("dbo.PurchaseOrderItems", "GSTRate");
            DropColumn("dbo.PurchaseOrderItems", "TaxRate");
            DropColumn("dbo.PurchaseOrderItems", "SupplierGroup");
            DropColumn("dbo.PurchaseOrderItems", "SupplierCode");
            DropColumn("dbo.PurchaseOrderItems", "JobCostRemainingCommitedTax");
            DropColumn("dbo.PurchaseOrderItems", "JobCostCommitedTax");
            DropColumn("dbo.PurchaseOrderItems", "JobCostCompany");
            DropColumn("dbo.PurchaseOrderItems", "EquipmentMaterialCompany");
            DropColumn("dbo.PurchaseOrderItems", "InvoiceCompany");
            DropColumn("dbo.PurchaseOrderItems", "PayType");
            DropColumn("dbo.PurchaseOrderItems", "PayCategory");
            DropColumn("dbo.PurchaseOrderItems", "PostedDate");
            DropColumn("dbo.PurchaseOrderItems", "RemainingTax");
            DropColumn("dbo.PurchaseOrderItems", "RemainingCost");
            DropColumn("dbo.PurchaseOrderItems", "RemainingUnits");
            DropColumn("dbo.PurchaseOrderItems", "InvoicedTax");
            DropColumn("dbo.PurchaseOrderItems", "InvoicedCost");
            DropColumn("dbo.PurchaseOrderItems", "InvoicedUnits");
            DropColumn("dbo.PurchaseOrderItems", "TotalTax");
            DropColumn("dbo.PurchaseOrderItems", "TotalCost");
            DropColumn("dbo.PurchaseOrderItems", "TotalUnits");
            DropColumn("dbo.PurchaseOrderItems", "BackOrderCost");
            DropColumn("dbo.PurchaseOrderItems", "BackOrderUnits");
            DropColumn("dbo.PurchaseOrderItems", "RecvdCost");
            DropColumn("dbo.PurchaseOrderItems", "RecvdUnits");
            DropColumn("dbo.PurchaseOrderItems", "CurrentTax");
            DropColumn("dbo.PurchaseOrderItems", "CurrentCost");
            DropColumn("dbo.PurchaseOrderItems", "CurrentEachHundredThousand");
            DropColumn("dbo.PurchaseOrderItems", "CurrentUnitCost");
            DropColumn("dbo.PurchaseOrderItems", "CurrentUnits");
            DropColumn("dbo.PurchaseOrderItems", "OriginalTax");
            DropColumn("dbo.PurchaseOrderItems", "OriginalCost");
            DropColumn("dbo.PurchaseOrderItems", "OriginalEachHundredThousand");
            DropColumn("dbo.PurchaseOrderItems", "OriginalUnitCost");
            DropColumn("dbo.PurchaseOrderItems", "OriginalUnits");
            DropColumn("dbo.PurchaseOrderItems", "ReqDate");
            DropColumn("dbo.PurchaseOrderItems", "GeneralLedgerAccount");
            DropColumn("dbo.PurchaseOrderItems", "GeneralLedgerCompany");
            DropColumn("dbo.PurchaseOrderItems", "WorkOrderItemNumber");
            DropColumn("dbo.PurchaseOrderItems", "WorkOderCode");
            DropColumn("dbo.PurchaseOrderItems", "EquipmentMaterialCostType");
            DropColumn("dbo.PurchaseOrderItems", "CostCode");
            DropColumn("dbo.PurchaseOrderItems", "EquipmentMaterialGroup");
            DropColumn("dbo.PurchaseOrderItems", "Component");
            DropColumn("dbo.PurchaseOrderItems", "CompType");
            DropColumn("dbo.PurchaseOrderItems", "EquipmentCode");
            DropColumn("dbo.PurchaseOrderItems", "PostToCompany");
            DropColumn("dbo.PurchaseOrderItems", "UnitOfMeasureAbbrev");
            DropColumn("dbo.PurchaseOrderItems", "Description");
            DropColumn("dbo.PurchaseOrderItems", "MatlGroup");
            DropColumn("dbo.PurchaseOrderItems", "PurchaseOrderItemType");
            DropColumn("dbo.PurchaseOrderItems", "CleanPurchaseOrderNumber");
            // SubcontractChangeOrders above and this table are handled alike. The header reference
            // column's key and index were removed earlier, which is what allows the drop.
            DropColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeader_ServiceDbId");
            DropColumn("dbo.PurchaseOrderChangeOrders", "CostTypeNumber");
            DropColumn("dbo.PurchaseOrderChangeOrders", "PhaseNumber");
            DropColumn("dbo.PurchaseOrderChangeOrders", "JobNumber");
            DropColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderChangeOrderHeaderSdbId");
            // PurchaseOrderItemSdbId lost its key to PurchaseOrderItems and its index in phases
            // two and three. It can now be removed, completing the reversal of the
            // item-to-change-order direction.
            DropColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderItemSdbId");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ChangeToTax");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ChangeToTotalCost");
            DropColumn("dbo.PurchaseOrderChangeOrders", "Sequence");
            DropColumn("dbo.PurchaseOrderChangeOrders", "InUseBatchId");
            DropColumn("dbo.PurchaseOrderChangeOrders", "PostedDate");
            DropColumn("dbo.PurchaseOrderChangeOrders", "BatchId");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ChangeBackOrderCost");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ChangeBackOrderUnits");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ChangeCurrentCost");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ItemCountBy");
            DropColumn("dbo.PurchaseOrderChangeOrders", "CurrentUnitCost");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ChangeCurrentUnits");
            DropColumn("dbo.PurchaseOrderChangeOrders", "UnitsOfMeasureAbbrev");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ActualDate");
            DropColumn("dbo.PurchaseOrderChangeOrders", "ApprovedChangeOrder");
            DropColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderItemNumber");
            DropColumn("dbo.PurchaseOrderChangeOrders", "PurchaseOrderTransactionNumber");
            DropColumn("dbo.PurchaseOrderChangeOrders", "BatchMonth");
            // The six tables are dropped last among the removals. By now every key leaving them
            // and every key pointing into them has been removed, so their relative order does not
            // matter. All rows in them are discarded.
            DropTable("dbo.PMSubcontractChangeOrders");
            DropTable("dbo.PMSubcontractItems");
            DropTable("dbo.SubcontractChangeOrderHeaders");
            DropTable("dbo.PMPurchaseOrderChangeOrders");
            DropTable("dbo.PMPurchaseOrderItems");
            DropTable("dbo.PurchaseOrderChangeOrderHeaders");
            // Phase five starts here. These indexes land on columns added at the top of Down and
            // take EF's default names, such as IX_VendorSdbId. They are created before the foreign
            // keys that use the same columns.
            CreateIndex("dbo.SubcontractItems", "VendorSdbId");
            CreateIndex("dbo.SubcontractItems", "UnitOfMeasureSdbId");
            CreateIndex("dbo.SubcontractItems", "SubcontractChangeOrderSdbId");
            CreateIndex("dbo.SubcontractItems", "PhaseMasterSdbId");
            // This restores the SubcontractItems JobSdbId index dropped earlier for the alter.
            // SubcontractChangeOrders gets the same treatment on the next line.
            CreateIndex("dbo.SubcontractItems", "JobSdbId");
            CreateIndex("dbo.SubcontractChangeOrders", "JobSdbId");
            CreateIndex("dbo.PurchaseOrderItems", "VendorSdbId");
            CreateIndex("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId");
            CreateIndex("dbo.PurchaseOrderChangeOrders", "JobSdbId");
            // cascadeDelete: true means deleting a Jobs row also deletes the SubcontractItems rows
            // that reference it. SQL Server checks existing data when the constraint is added, so
            // every non-null JobSdbId must match a Jobs.ServiceDbId.
            AddForeignKey("dbo.SubcontractItems", "JobSdbId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.SubcontractChangeOrders", "JobSdbId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
            // These keys have no cascade, so a Vendors, UnitOfMeasures or Phases row still
            // referenced cannot be deleted. The referencing columns are nullable and newly added,
            // so every existing row passes the check with NULL.
            AddForeignKey("dbo.SubcontractItems", "VendorSdbId", "dbo.Vendors", "ServiceDbId");
            AddForeignKey("dbo.SubcontractItems", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures", "ServiceDbId");
            // This is the reversed relationship: each subcontract item may point at one change
            // order, instead of change orders pointing at items as in the dropped
            // SubcontractItemtSdbId column.
            AddForeignKey("dbo.SubcontractItems", "SubcontractChangeOrderSdbId", "dbo.SubcontractChangeOrders", "ServiceDbId");
            AddForeignKey("dbo.SubcontractItems", "PhaseMasterSdbId", "dbo.Phases", "ServiceDbId");
            // These are the purchase-order counterparts of the SubcontractItems keys above. There
            // is no cascade, and both columns are nullable and start empty, so creation does not
            // depend on existing data.
            AddForeignKey("dbo.PurchaseOrderItems", "VendorSdbId", "dbo.Vendors", "ServiceDbId");
            AddForeignKey("dbo.PurchaseOrderItems", "PurchaseOrderChangeOrderSdbId", "dbo.PurchaseOrderChangeOrders", "ServiceDbId");
            // This is the third and last cascading key to Jobs. Deleting a job removes its
            // PurchaseOrderChangeOrders rows. The column was added non-nullable in phase one, so
            // every row must hold a matching Jobs.ServiceDbId for this constraint to be created.
            AddForeignKey("dbo.PurchaseOrderChangeOrders", "JobSdbId", "dbo.Jobs", "ServiceDbId", cascadeDelete: true);
        }
    }
}
