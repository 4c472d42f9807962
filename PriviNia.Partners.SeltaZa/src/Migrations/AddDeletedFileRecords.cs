/*
 * Creates the DeletedItemRecords table on upgrade and drops it on downgrade, with the primary key
 * supplied by callers rather than generated by the database.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDeletedFileRecords : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is declared without identity, so every insert must provide its value;
            // only ItemKey has a length cap of 300, while the other string columns are unbounded.
            CreateTable(
                "dbo.DeletedItemRecords",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false),
                        IncrementalFileName = c.String(),
                        CompleteFileName = c.String(),
                        FileChecksum = c.String(),
                        Processed = c.Boolean(nullable: false),
                        UploadLogPhaseId = c.Int(nullable: false),
                        ItemKey = c.String(maxLength: 300),
                        FileModifiedDate = c.DateTime(nullable: false),
                        FileArrivalDate = c.DateTime(nullable: false),
                        PreserveFile = c.Boolean(nullable: false),
                        Archive = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Dropping the table discards all stored deletion records, so a downgrade cannot
            // restore their data.
            DropTable("dbo.DeletedItemRecords");
        }
    }
}
