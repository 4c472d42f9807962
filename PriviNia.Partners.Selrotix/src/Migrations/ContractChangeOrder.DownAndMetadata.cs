using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Text;

namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class ContractChangeOrder : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Foreign keys are dropped first, then indexes, then tables, since a table cannot be
        /// dropped while another still references it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.ContractChangeOrderItems", "ContractSdbId", "dbo.MasterContracts");
            DropForeignKey("dbo.ContractChangeOrderItems", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.EstimateChanges", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.EstimateChanges", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.EstimateChanges", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.EstimateChanges", "ContractChangeOrderItemSdbId", "dbo.ContractChangeOrderItems");
            DropForeignKey("dbo.EstimateChanges", "ContractChangeOrderSdbId", "dbo.ContractChangeOrders");
            DropForeignKey("dbo.ContractChangeOrderItems", "ContractItemSdbId", "dbo.ContractItems");
            DropForeignKey("dbo.ContractChangeOrders", "ContractSdbId", "dbo.MasterContracts");
            DropForeignKey("dbo.ContractChangeOrders", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.ContractChangeOrderItems", "ContractChangeOrderSdbId", "dbo.ContractChangeOrders");
            DropIndex("dbo.EstimateChanges", new[] { "CostTypeSdbId" });
            DropIndex("dbo.EstimateChanges", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.EstimateChanges", new[] { "ContractChangeOrderItemSdbId" });
            DropIndex("dbo.EstimateChanges", new[] { "ContractChangeOrderSdbId" });
            DropIndex("dbo.EstimateChanges", new[] { "JobSdbId" });
            DropIndex("dbo.EstimateChanges", "AK_OrganizationId_PrimaryKey");
            DropIndex("dbo.ContractChangeOrders", new[] { "ContractSdbId" });
            DropIndex("dbo.ContractChangeOrders", new[] { "JobSdbId" });
            DropIndex("dbo.ContractChangeOrders", "AK_OrganizationId_PrimaryKey");
            DropIndex("dbo.ContractChangeOrderItems", new[] { "ContractItemSdbId" });
            DropIndex("dbo.ContractChangeOrderItems", new[] { "ContractSdbId" });
            DropIndex("dbo.ContractChangeOrderItems", new[] { "ContractChangeOrderSdbId" });
            DropIndex("dbo.ContractChangeOrderItems", new[] { "JobSdbId" });
            DropIndex("dbo.ContractChangeOrderItems", "AK_OrganizationId_PrimaryKey");
            // With every foreign key already gone, these three tables can be dropped in any order.
            DropTable("dbo.EstimateChanges");
            DropTable("dbo.ContractChangeOrders");
            DropTable("dbo.ContractChangeOrderItems");
        }
        
        string IMigrationMetadata.Id
        {
            // Entity Framework matches this Id against the migration history to decide whether the
            // migration has run. The timestamp prefix sets its order, so the value must not
            // change.
            get { return "201806151429287_ContractChangeOrder"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // The model snapshot is read from the "Target" resource. GetString returns null if the
            // key is missing.
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// ResourceManager(Type) uses the type's full name as the resource base name, so the
        /// resource file must keep this namespace and class name.
        /// </summary>
        readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(ContractChangeOrder));
    }
}
