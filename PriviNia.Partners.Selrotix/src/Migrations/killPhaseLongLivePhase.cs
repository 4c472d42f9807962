/*
 * Replaces the ApInvoiceLineVps foreign key to Phases with plain PhaseCode and PhaseGroup columns.
 * Down restores the nullable key column, index and constraint, but not the former values.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class killPhaseLongLivePhase : DbMigration
    {
        public override void Up()
        {
            // The constraint and index go before the column, since SQL Server will not drop a
            // column they depend on.
            DropForeignKey("dbo.ApInvoiceLineVps", "Phase_ServiceDbId", "dbo.Phases");
            DropIndex("dbo.ApInvoiceLineVps", new[] { "Phase_ServiceDbId" });
            AddColumn("dbo.ApInvoiceLineVps", "PhaseCode", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "PhaseGroup", c => c.Int());
            DropColumn("dbo.ApInvoiceLineVps", "Phase_ServiceDbId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ApInvoiceLineVps", "Phase_ServiceDbId", c => c.Int());
            DropColumn("dbo.ApInvoiceLineVps", "PhaseGroup");
            DropColumn("dbo.ApInvoiceLineVps", "PhaseCode");
            CreateIndex("dbo.ApInvoiceLineVps", "Phase_ServiceDbId");
            AddForeignKey("dbo.ApInvoiceLineVps", "Phase_ServiceDbId", "dbo.Phases", "ServiceDbId");
        }
    }
}
