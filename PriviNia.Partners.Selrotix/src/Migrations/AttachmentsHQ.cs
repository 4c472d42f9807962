/*
 * Creates the dbo.HQAttachments table through Entity Framework 6 code-first migrations, and
 * removes it on rollback. The metadata half of this partial class supplies the Id that orders it
 * before the later migrations that change this table.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AttachmentsHQ : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId, a required string of at most 128 characters, is the primary key, while
            // ID is an identity column outside the key. Columns marked nullable: false, such as
            // the DateTime and flag columns, need a value on every insert.
            CreateTable(
                "dbo.HQAttachments",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(nullable: false, maxLength: 128),
                        TableName = c.String(),
                        KeyFieldId = c.String(),
                        UniqueAttchID = c.String(),
                        DocCreated = c.DateTime(nullable: false),
                        DocName = c.String(),
                        SourceID = c.String(),
                        ExternalId = c.String(),
                        ExternalChangeId = c.String(),
                        bIsDocument = c.Boolean(nullable: false),
                        DisplayFileName = c.String(),
                        bUseADocument = c.Int(nullable: false),
                        bHyperLinkDoc = c.Boolean(nullable: false),
                        Column1 = c.Long(),
                        InPoolID = c.Int(),
                        UpdatedStatus = c.Int(nullable: false),
                        LockID = c.Int(nullable: false),
                        Details = c.DateTime(nullable: false),
                        Acknowledged = c.DateTime(nullable: false),
                        Checksum = c.Int(),
                        ChecksumAttempts = c.Int(),
                        Deleted = c.Boolean(nullable: false),
                        ViewpointBigint = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Dropping the whole table discards every stored row.
            DropTable("dbo.HQAttachments");
        }
    }
}
