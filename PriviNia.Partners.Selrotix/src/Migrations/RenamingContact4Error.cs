/*
 * Moves the contact link on dbo.PmRequestForInfoes from responsible to assigned. The service id
 * column and its index are renamed with their data kept, while the key id column is dropped and a
 * new non-nullable int column added in its place.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RenamingContact4Error : DbMigration
    {
        public override void Up()
        {
            RenameColumn("dbo.PmRequestForInfoes", "ResponsibleContactServiceDbId", "AssignedContactServiceDbId");
            RenameIndex(table: "dbo.PmRequestForInfoes", name: "IX_ResponsibleContactServiceDbId", newName: "IX_AssignedContactServiceDbId");
            AddColumn("dbo.PmRequestForInfoes", "AssignedContactKeyId", c => c.Int(nullable: false));
            // The old key id values are not copied before this drop.
            DropColumn("dbo.PmRequestForInfoes", "ResponsibleContactKeyId");
        }
        
        /// <summary>
        /// Mirrors Up in reverse order: the key columns are swapped first, then the index and
        /// column names are restored.
        /// </summary>
        public override void Down()
        {
            AddColumn("dbo.PmRequestForInfoes", "ResponsibleContactKeyId", c => c.Int(nullable: false));
            DropColumn("dbo.PmRequestForInfoes", "AssignedContactKeyId");
            RenameIndex(table: "dbo.PmRequestForInfoes", name: "IX_AssignedContactServiceDbId", newName: "IX_ResponsibleContactServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "AssignedContactServiceDbId", "ResponsibleContactServiceDbId");
        }
    }
}
