/*
 * Adds and removes a table of employee file attachments through Entity Framework 6 code-first
 * migrations. Up creates the table with an identity key and a required link to an employee row,
 * and Down undoes this in the reverse order.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class EmployeeAttachments : DbMigration
    {
        public override void Up()
        {
            // EmployeeSdbId must match a row in dbo.PrmMasterEmployeeTms, and deleting that
            // employee also deletes its attachments through the cascade. FailureCount is the only
            // nullable number in the table.
            CreateTable(
                "dbo.PrEmployeeAttachments",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        EmployeeSdbId = c.Int(nullable: false),
                        FileBytes = c.Binary(),
                        FileName = c.String(),
                        Processed = c.Boolean(nullable: false),
                        ServiceName = c.String(),
                        Priority = c.Int(nullable: false),
                        ModifiedDateTime = c.DateTime(nullable: false),
                        LastFailureDateTime = c.DateTime(nullable: false),
                        FailureCount = c.Int(),
                        FailureReason = c.String(maxLength: 128),
                        FileCopied = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.PrmMasterEmployeeTms", t => t.EmployeeSdbId, cascadeDelete: true)
                .Index(t => t.EmployeeSdbId);
            
        }
        
        public override void Down()
        {
            // The foreign key is dropped before its index and the table, which mirrors Up in
            // reverse.
            DropForeignKey("dbo.PrEmployeeAttachments", "EmployeeSdbId", "dbo.PrmMasterEmployeeTms");
            DropIndex("dbo.PrEmployeeAttachments", new[] { "EmployeeSdbId" });
            DropTable("dbo.PrEmployeeAttachments");
        }
    }
}
