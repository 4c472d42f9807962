/*
 * Defines an Entity Framework migration that creates the WorkOrderNotes table when applied and
 * drops it when reverted, so Up and Down mirror each other.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddWorkOrderNotes : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity primary key; ParentNoteId is the only nullable integer
            // column, and AccountNumber is the only string without a length limit.
            CreateTable(
                "dbo.WorkOrderNotes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        CreatedEmployeeNumber = c.String(maxLength: 60),
                        ModifiedEmployeeNumber = c.String(maxLength: 20),
                        AccountNumber = c.String(),
                        NoteTypeId = c.Int(nullable: false),
                        Status = c.String(maxLength: 3),
                        Note = c.String(maxLength: 300),
                        DateCreated = c.DateTime(nullable: false),
                        DateModified = c.DateTime(nullable: false),
                        ParentNoteId = c.Int(),
                        IsJobComplete = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Dropping the table discards every stored note, so reverting loses its data.
            DropTable("dbo.WorkOrderNotes");
        }
    }
}
