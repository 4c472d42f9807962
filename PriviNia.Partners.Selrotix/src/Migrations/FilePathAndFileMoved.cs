/*
 * Adds two columns to dbo.HQAttachments, a nullable string LocalFilePath and a non-nullable
 * boolean FileMovedFromUploadedFiles, and Down drops them.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FilePathAndFileMoved : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.HQAttachments", "LocalFilePath", c => c.String());
            AddColumn("dbo.HQAttachments", "FileMovedFromUploadedFiles", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Drops in reverse order of Up, undoing the last addition first.
            DropColumn("dbo.HQAttachments", "FileMovedFromUploadedFiles");
            DropColumn("dbo.HQAttachments", "LocalFilePath");
        }
    }
}
