/*
 * An Entity Framework migration that adds a job-to-date cost to original estimates and links each
 * purchase order change order to a job phase and a cost type. Down undoes Up in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TryingToUnFTheMigrations : DbMigration
    {
        /// <summary>
        /// Columns are added before the indexes and foreign keys that are built on them.
        /// </summary>
        public override void Up()
        {
            // Left nullable; precision 18 with scale 2 allows 16 digits before the decimal point.
            AddColumn("dbo.JcOriginalEstimates", "JobToDateCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.PurchaseOrderChangeOrders", "JobPhaseSdbId", c => c.Int(nullable: false));
            AddColumn("dbo.PurchaseOrderChangeOrders", "CostTypeSdbId", c => c.Int(nullable: false));
            CreateIndex("dbo.PurchaseOrderChangeOrders", "JobPhaseSdbId");
            CreateIndex("dbo.PurchaseOrderChangeOrders", "CostTypeSdbId");
            // Each new column references the ServiceDbId column of its target table.
            AddForeignKey("dbo.PurchaseOrderChangeOrders", "CostTypeSdbId", "dbo.CostTypes", "ServiceDbId");
            AddForeignKey("dbo.PurchaseOrderChangeOrders", "JobPhaseSdbId", "dbo.JobPhases", "ServiceDbId");
        }
        
        public override void Down()
        {
            // Foreign keys and indexes are removed before their columns, since those columns
            // cannot be dropped while still in use.
            DropForeignKey("dbo.PurchaseOrderChangeOrders", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.PurchaseOrderChangeOrders", "CostTypeSdbId", "dbo.CostTypes");
            DropIndex("dbo.PurchaseOrderChangeOrders", new[] { "CostTypeSdbId" });
            DropIndex("dbo.PurchaseOrderChangeOrders", new[] { "JobPhaseSdbId" });
            DropColumn("dbo.PurchaseOrderChangeOrders", "CostTypeSdbId");
            DropColumn("dbo.PurchaseOrderChangeOrders", "JobPhaseSdbId");
            DropColumn("dbo.JcOriginalEstimates", "JobToDateCost");
        }
    }
}
