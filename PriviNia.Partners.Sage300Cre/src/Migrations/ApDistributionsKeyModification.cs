/*
 * Entity Framework migration that renames the ApInvoice_Id column of ApInvoiceDistributions to
 * ApInvoice_ServiceDbId and renames its index to match; Down undoes both in reverse order.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ApDistributionsKeyModification : DbMigration
    {
        public override void Up()
        {
            RenameColumn(table: "dbo.ApInvoiceDistributions", name: "ApInvoice_Id", newName: "ApInvoice_ServiceDbId");
            // RenameColumn leaves the index name unchanged, so the index is renamed separately to
            // keep its name in step with the column.
            RenameIndex(table: "dbo.ApInvoiceDistributions", name: "IX_ApInvoice_Id", newName: "IX_ApInvoice_ServiceDbId");
        }
        
        public override void Down()
        {
            RenameIndex(table: "dbo.ApInvoiceDistributions", name: "IX_ApInvoice_ServiceDbId", newName: "IX_ApInvoice_Id");
            RenameColumn(table: "dbo.ApInvoiceDistributions", name: "ApInvoice_ServiceDbId", newName: "ApInvoice_Id");
        }
    }
}
