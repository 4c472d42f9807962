/*
 * Extends change orders with links to a job and a job phase and with descriptive text. The budget
 * and subcontract detail table gets links to subcontracts, subcontract lines, cost codes and cost
 * types, and both detail tables get a parent change-order reference. Up adds the columns, then
 * indexes them, then creates foreign keys to each target table's ServiceDbId. Down undoes the same
 * steps in the opposite order, dropping constraints before indexes and indexes before columns.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class changeOrdersAgain : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(changeOrdersAgain));
        
        string IMigrationMetadata.Id
        {
            get { return "201807232238454_changeOrdersAgain"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // Target is the serialized model snapshot kept in this class's resource file under the
            // "Target" key; Source is null, so no prior snapshot is stored with this migration.
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            // All the new key columns are nullable ints, so rows already in the tables get NULL
            // and the foreign keys added below can be created without any existing value having to
            // match.
            AddColumn("dbo.BudgetAndSubChangeDetails", "SubcontractSbdId", c => c.Int());
            AddColumn("dbo.BudgetAndSubChangeDetails", "SubcontractLineSdbId", c => c.Int());
            AddColumn("dbo.BudgetAndSubChangeDetails", "CostCodeSdbId", c => c.Int());
            AddColumn("dbo.BudgetAndSubChangeDetails", "CostTypeSdbId", c => c.Int());
            // ParentChangeOrderRef is fixed-length non-Unicode char(8): shorter values come back
            // padded with spaces, e.g. "CO12" reads as "CO12    ", and longer ones are rejected on
            // save. Description and Notes hold free text of any length.
            AddColumn("dbo.BudgetAndSubChangeDetails", "ParentChangeOrderRef", c => c.String(maxLength: 8, fixedLength: true, unicode: false));
            // With no maxLength these become nvarchar(max) columns.
            AddColumn("dbo.ChangeOrders", "Description", c => c.String());
            AddColumn("dbo.ChangeOrders", "Notes", c => c.String());
            AddColumn("dbo.ChangeOrders", "JobSdbId", c => c.Int());
            AddColumn("dbo.ChangeOrders", "JobPhaseSdbId", c => c.Int());
            AddColumn("dbo.PrimeChangeDetails", "ParentChangeOrderRef", c => c.String(maxLength: 8, fixedLength: true, unicode: false));
            // Each foreign-key column gets its own non-unique index so joins and lookups by the
            // referenced id avoid a table scan.
            CreateIndex("dbo.BudgetAndSubChangeDetails", "SubcontractSbdId");
            CreateIndex("dbo.BudgetAndSubChangeDetails", "SubcontractLineSdbId");
            CreateIndex("dbo.BudgetAndSubChangeDetails", "CostCodeSdbId");
            CreateIndex("dbo.BudgetAndSubChangeDetails", "CostTypeSdbId");
            CreateIndex("dbo.ChangeOrders", "JobSdbId");
            CreateIndex("dbo.ChangeOrders", "JobPhaseSdbId");
            // Each key points at the ServiceDbId column of the target table; a NULL in the column
            // skips the check, while any other value must already exist there.
            AddForeignKey("dbo.ChangeOrders", "JobSdbId", "dbo.Jobs", "ServiceDbId");
            AddForeignKey("dbo.ChangeOrders", "JobPhaseSdbId", "dbo.JobPhases", "ServiceDbId");
            AddForeignKey("dbo.BudgetAndSubChangeDetails", "CostCodeSdbId", "dbo.CostCodes", "ServiceDbId");
            AddForeignKey("dbo.BudgetAndSubChangeDetails", "CostTypeSdbId", "dbo.CostTypes", "ServiceDbId");
            AddForeignKey("dbo.BudgetAndSubChangeDetails", "SubcontractLineSdbId", "dbo.SubcontractLineItems", "ServiceDbId");
            AddForeignKey("dbo.BudgetAndSubChangeDetails", "SubcontractSbdId", "dbo.Subcontracts", "ServiceDbId");
        }
        
        public override void Down()
        {
            // Constraints go first because SQL Server will not drop a column that a constraint or
            // index still depends on; DropForeignKey finds each one by the same default name
            // AddForeignKey built from these table and column names.
            DropForeignKey("dbo.BudgetAndSubChangeDetails", "SubcontractSbdId", "dbo.Subcontracts");
            DropForeignKey("dbo.BudgetAndSubChangeDetails", "SubcontractLineSdbId", "dbo.SubcontractLineItems");
            DropForeignKey("dbo.BudgetAndSubChangeDetails", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.BudgetAndSubChangeDetails", "CostCodeSdbId", "dbo.CostCodes");
            DropForeignKey("dbo.ChangeOrders", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.ChangeOrders", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.ChangeOrders", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.ChangeOrders", new[] { "JobSdbId" });
            DropIndex("dbo.BudgetAndSubChangeDetails", new[] { "CostTypeSdbId" });
            DropIndex("dbo.BudgetAndSubChangeDetails", new[] { "CostCodeSdbId" });
            DropIndex("dbo.BudgetAndSubChangeDetails", new[] { "SubcontractLineSdbId" });
            DropIndex("dbo.BudgetAndSubChangeDetails", new[] { "SubcontractSbdId" });
            // Dropping the columns discards any values written into them since Up ran.
            DropColumn("dbo.PrimeChangeDetails", "ParentChangeOrderRef");
            DropColumn("dbo.ChangeOrders", "JobPhaseSdbId");
            DropColumn("dbo.ChangeOrders", "JobSdbId");
            DropColumn("dbo.ChangeOrders", "Notes");
            DropColumn("dbo.ChangeOrders", "Description");
            DropColumn("dbo.BudgetAndSubChangeDetails", "ParentChangeOrderRef");
            DropColumn("dbo.BudgetAndSubChangeDetails", "CostTypeSdbId");
            DropColumn("dbo.BudgetAndSubChangeDetails", "CostCodeSdbId");
            DropColumn("dbo.BudgetAndSubChangeDetails", "SubcontractLineSdbId");
            DropColumn("dbo.BudgetAndSubChangeDetails", "SubcontractSbdId");
        }
    }
}
