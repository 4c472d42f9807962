/*
 * Supplies Entity Framework migration metadata and the rollback for a schema change: an Id and a
 * model snapshot from embedded resources identify it, and Down removes two indexes, an
 * invoice-line column and two tables.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ApTransactionTablesAndApInvLineExtId : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApTransactionTablesAndApInvLineExtId));
        
        string IMigrationMetadata.Id
        {
            // The timestamp prefix orders this migration among the others.
            get { return "201902020308346_ApTransactionTablesAndApInvLineExtId"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // Reads the "Target" entry from the resources embedded for this class.
            get { return Resources.GetString("Target"); }
        }
        
        public override void Down()
        {
            // Indexes and the column are removed before the tables are dropped.
            DropIndex("dbo.ApTransactionHeaders", "AK_OrganizationId_PrimaryKey");
            DropIndex("dbo.ApTransactionDetails", "AK_OrganizationId_PrimaryKey");
            DropColumn("dbo.ApInvoiceLineVps", "ExternalIdentifier");
            DropTable("dbo.ApTransactionHeaders");
            DropTable("dbo.ApTransactionDetails");
        }
    }
}
