/*
 * Adds thirty nullable string columns, each named with a "Clean" prefix, to thirteen tables
 * through Entity Framework 6's code-first migration API, and removes them again on rollback. The
 * migrator calls Up when moving the database forward past this migration and Down when targeting
 * an earlier one. The partial counterpart supplies the Id and Target model snapshot through
 * IMigrationMetadata, so EF can record and order this step in its history table. Nothing here
 * fills the new columns, so existing rows hold null until other code writes them.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedCleanCodeFields : DbMigration
    {
        /// <summary>
        /// AddColumn calls only queue operations; EF generates and runs the SQL after Up returns,
        /// in the order listed.
        /// </summary>
        public override void Up()
        {
            // c.String() with no arguments makes a nullable column of unlimited length
            // (nvarchar(max) on SQL Server), so adding it to a table that already has rows needs
            // no default value.
            AddColumn("dbo.Jobs", "CleanContractCode", c => c.String());
            AddColumn("dbo.MasterContracts", "CleanContractNumber", c => c.String());
            AddColumn("dbo.JobPhases", "CleanPhaseCode", c => c.String());
            AddColumn("dbo.JobPhases", "CleanContractCode", c => c.String());
            AddColumn("dbo.JobPhases", "CleanContractItemCode", c => c.String());
            AddColumn("dbo.JobPhases", "CleanJobCode", c => c.String());
            // Column names are not uniform across tables, e.g. JobPhaseCostTypes gets
            // CleanJobNumber where JobPhases gets CleanJobCode, so code that maps or queries them
            // must use each table's exact name.
            AddColumn("dbo.JobPhaseCostTypes", "CleanJobNumber", c => c.String());
            AddColumn("dbo.JobPhaseCostTypes", "CleanPhaseNumber", c => c.String());
            AddColumn("dbo.ContractItems", "CleanContract", c => c.String());
            AddColumn("dbo.ContractItems", "CleanItem", c => c.String());
            AddColumn("dbo.Phases", "CleanPhaseCode", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "CleanProjectCode", c => c.String());
            AddColumn("dbo.PendingChangeOrders", "CleanContract", c => c.String());
            AddColumn("dbo.ProjectItems", "CleanJob", c => c.String());
            AddColumn("dbo.ProjectItems", "CleanPhase", c => c.String());
            AddColumn("dbo.PurchaseOrderChangeOrders", "CleanProjectCode", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "CleanJobCode", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "CleanPendingChangeOrder", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "CleanPendingChangeOrderItem", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "CleanApprovedChangeOrder", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "CleanApprovedChangeOrderItem", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "CleanPhaseCode", c => c.String());
            AddColumn("dbo.SubcontractChangeOrders", "CleanProjectNumber", c => c.String());
            AddColumn("dbo.Subcontracts", "CleanProjectCode", c => c.String());
            AddColumn("dbo.Subcontracts", "CleanJobCode", c => c.String());
            AddColumn("dbo.SubcontractItems", "CleanProjectCode", c => c.String());
            AddColumn("dbo.SubcontractItems", "CleanPCO", c => c.String());
            AddColumn("dbo.SubcontractItems", "CleanPhase", c => c.String());
            AddColumn("dbo.SubcontractItems", "CleanApprovedChangeOrderNumber", c => c.String());
            AddColumn("dbo.SubcontractItems", "CleanApprovedChangeItem", c => c.String());
        }
        
        /// <summary>
        /// Down mirrors Up, dropping the same thirty columns in reverse order; any values written
        /// to them are lost on rollback.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.SubcontractItems", "CleanApprovedChangeItem");
            DropColumn("dbo.SubcontractItems", "CleanApprovedChangeOrderNumber");
            DropColumn("dbo.SubcontractItems", "CleanPhase");
            DropColumn("dbo.SubcontractItems", "CleanPCO");
            DropColumn("dbo.SubcontractItems", "CleanProjectCode");
            DropColumn("dbo.Subcontracts", "CleanJobCode");
            DropColumn("dbo.Subcontracts", "CleanProjectCode");
            DropColumn("dbo.SubcontractChangeOrders", "CleanProjectNumber");
            DropColumn("dbo.PurchaseOrderItems", "CleanPhaseCode");
            DropColumn("dbo.PurchaseOrderItems", "CleanApprovedChangeOrderItem");
            DropColumn("dbo.PurchaseOrderItems", "CleanApprovedChangeOrder");
            DropColumn("dbo.PurchaseOrderItems", "CleanPendingChangeOrderItem");
            DropColumn("dbo.PurchaseOrderItems", "CleanPendingChangeOrder");
            DropColumn("dbo.PurchaseOrderItems", "CleanJobCode");
            DropColumn("dbo.PurchaseOrderChangeOrders", "CleanProjectCode");
            DropColumn("dbo.ProjectItems", "CleanPhase");
            DropColumn("dbo.ProjectItems", "CleanJob");
            DropColumn("dbo.PendingChangeOrders", "CleanContract");
            DropColumn("dbo.PendingChangeOrders", "CleanProjectCode");
            DropColumn("dbo.Phases", "CleanPhaseCode");
            DropColumn("dbo.ContractItems", "CleanItem");
            DropColumn("dbo.ContractItems", "CleanContract");
            DropColumn("dbo.JobPhaseCostTypes", "CleanPhaseNumber");
            DropColumn("dbo.JobPhaseCostTypes", "CleanJobNumber");
            DropColumn("dbo.JobPhases", "CleanJobCode");
            DropColumn("dbo.JobPhases", "CleanContractItemCode");
            DropColumn("dbo.JobPhases", "CleanContractCode");
            DropColumn("dbo.JobPhases", "CleanPhaseCode");
            DropColumn("dbo.MasterContracts", "CleanContractNumber");
            // This last drop undoes the first column Up added; the two lists must stay in step
            // when a column is added or renamed, since a column left out of Down would survive a
            // rollback and make a later rerun of Up fail on the existing column.
            DropColumn("dbo.Jobs", "CleanContractCode");
        }
    }
}
