/*
 * Reshapes the dbo.SubcontractItems table so it can hold unit, change-order, retention, tax and
 * supplier details, and links items to vendors and units of measure. Up adds 25 new columns, swaps
 * RecordType from its old type to an int, and then adds indexes and foreign keys for the two SdbId
 * columns. Down undoes these steps in reverse order, ending with the table's earlier column set.
 * Neither direction copies RecordType values across, so rows lose their previous record type each
 * time the migration is applied or reverted.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SubcontractExpansion : DbMigration
    {
        /// <summary>
        /// Every added column is nullable except TaxType and RecordTypeTemp, so existing rows need
        /// no value for the rest.
        /// </summary>
        public override void Up()
        {
            AddColumn("dbo.SubcontractItems", "Units", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "UnitCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "UnitOfMeasureAbbrev", c => c.String());
            AddColumn("dbo.SubcontractItems", "Sequence", c => c.Int());
            AddColumn("dbo.SubcontractItems", "PotentialChangeItem", c => c.String());
            AddColumn("dbo.SubcontractItems", "ApprovedChangeOrderNumber", c => c.String());
            AddColumn("dbo.SubcontractItems", "ApprovedChangeItem", c => c.String());
            AddColumn("dbo.SubcontractItems", "AddOnCode", c => c.Int());
            AddColumn("dbo.SubcontractItems", "AddOnPercentage", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "SubcontractorChangeOrderNumber", c => c.Int());
            AddColumn("dbo.SubcontractItems", "WorkCompleteRetPercentage", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "StoreMaterialsRetPercentage", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.SubcontractItems", "SupplierCode", c => c.Int());
            AddColumn("dbo.SubcontractItems", "InterfaceDate", c => c.DateTime());
            AddColumn("dbo.SubcontractItems", "SendFlag", c => c.Boolean());
            AddColumn("dbo.SubcontractItems", "SubcontractApprovalMonth", c => c.DateTime());
            AddColumn("dbo.SubcontractItems", "ApprovalTransactionNumber", c => c.Int());
            AddColumn("dbo.SubcontractItems", "IntFlag", c => c.Boolean());
            // Because TaxType is NOT NULL, adding it to a table that already has rows only works
            // with a default; each existing row gets 1.
            AddColumn("dbo.SubcontractItems", "TaxType", c => c.Int(nullable: false, defaultValue: 1));
            AddColumn("dbo.SubcontractItems", "TaxCode", c => c.String());
            AddColumn("dbo.SubcontractItems", "TaxGroup", c => c.Int());
            AddColumn("dbo.SubcontractItems", "IncludePCO", c => c.Boolean());
            AddColumn("dbo.SubcontractItems", "UnitOfMeasureKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "UnitOfMeasureSdbId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "SupplierSdbId", c => c.Int());
            // RecordType is rebuilt through a temporary column because a second column cannot
            // share its name while the old one exists. Existing rows end up with 1, whatever they
            // held before.
            AddColumn("dbo.SubcontractItems", "RecordTypeTemp", c => c.Int(nullable: false, defaultValue: 1));
            DropColumn("dbo.SubcontractItems", "RecordType");
            RenameColumn(table: "dbo.SubcontractItems", name: "RecordTypeTemp", newName: "RecordType");
            // Each index is created on the same column that a foreign key below uses.
            CreateIndex("dbo.SubcontractItems", "UnitOfMeasureSdbId");
            CreateIndex("dbo.SubcontractItems", "SupplierSdbId");
            // Only SupplierSdbId values that match a Vendors.ServiceDbId can be stored. The column
            // was just added and is null in every existing row, so current data passes the
            // constraint check.
            AddForeignKey("dbo.SubcontractItems", "SupplierSdbId", "dbo.Vendors", "ServiceDbId");
            AddForeignKey("dbo.SubcontractItems", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The foreign keys are dropped first so the indexes and columns they use can be
            // dropped afterwards.
            DropForeignKey("dbo.SubcontractItems", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures");
            DropForeignKey("dbo.SubcontractItems", "SupplierSdbId", "dbo.Vendors");
            DropIndex("dbo.SubcontractItems", new[] { "SupplierSdbId" });
            DropIndex("dbo.SubcontractItems", new[] { "UnitOfMeasureSdbId" });
            // RecordType comes back as a nullable string, so the int values are discarded and
            // every row reads null.
            DropColumn("dbo.SubcontractItems", "RecordType");
            AddColumn("dbo.SubcontractItems", "RecordType", c => c.String());
            // The remaining columns are dropped in the reverse of the order in which Up added
            // them.
            DropColumn("dbo.SubcontractItems", "SupplierSdbId");
            DropColumn("dbo.SubcontractItems", "UnitOfMeasureSdbId");
            DropColumn("dbo.SubcontractItems", "UnitOfMeasureKeyId");
            DropColumn("dbo.SubcontractItems", "IncludePCO");
            DropColumn("dbo.SubcontractItems", "TaxGroup");
            DropColumn("dbo.SubcontractItems", "TaxCode");
            DropColumn("dbo.SubcontractItems", "TaxType");
            DropColumn("dbo.SubcontractItems", "IntFlag");
            DropColumn("dbo.SubcontractItems", "ApprovalTransactionNumber");
            DropColumn("dbo.SubcontractItems", "SubcontractApprovalMonth");
            DropColumn("dbo.SubcontractItems", "SendFlag");
            DropColumn("dbo.SubcontractItems", "InterfaceDate");
            DropColumn("dbo.SubcontractItems", "SupplierCode");
            DropColumn("dbo.SubcontractItems", "StoreMaterialsRetPercentage");
            DropColumn("dbo.SubcontractItems", "WorkCompleteRetPercentage");
            DropColumn("dbo.SubcontractItems", "SubcontractorChangeOrderNumber");
            DropColumn("dbo.SubcontractItems", "AddOnPercentage");
            DropColumn("dbo.SubcontractItems", "AddOnCode");
            DropColumn("dbo.SubcontractItems", "ApprovedChangeItem");
            DropColumn("dbo.SubcontractItems", "ApprovedChangeOrderNumber");
            DropColumn("dbo.SubcontractItems", "PotentialChangeItem");
            DropColumn("dbo.SubcontractItems", "Sequence");
            DropColumn("dbo.SubcontractItems", "UnitOfMeasureAbbrev");
            DropColumn("dbo.SubcontractItems", "UnitCost");
            DropColumn("dbo.SubcontractItems", "Units");
        }
    }
}
