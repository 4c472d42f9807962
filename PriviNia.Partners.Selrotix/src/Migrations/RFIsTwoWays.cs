/*
 * Entity Framework code-first migration: Up creates the PmRfiResponses table and changes
 * PmRequestForInfoes by adding a ProjectNumber text column and making Status a required integer,
 * while Down undoes these steps in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RFIsTwoWays : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity primary key; RfiServiceDbId is only a nullable int, with
            // no foreign key declared here.
            CreateTable(
                "dbo.PmRfiResponses",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        CompanyId = c.Int(nullable: false),
                        ProjectId = c.Int(nullable: false),
                        IsDeleted = c.Boolean(nullable: false),
                        CreatedOn = c.DateTime(),
                        RfiServiceDbId = c.Int(),
                        ResponseId = c.Int(),
                        UniqueId = c.Int(nullable: false),
                        ResponseNumber = c.String(maxLength: 128),
                        DateResponded = c.DateTime(),
                        Description = c.String(nullable: false, maxLength: 8000),
                        LogDay = c.Int(),
                        RespondedByCompanyId = c.Int(),
                        RespondedByCompanyName = c.String(maxLength: 80),
                        RespondedByMemberId = c.Int(),
                        RespondedByMemberName = c.String(maxLength: 80),
                        UpdatedById = c.Int(),
                        UpdatedOn = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.PmRequestForInfoes", "ProjectNumber", c => c.String());
            // Existing Status values must all be non-null and convertible to integers, or this
            // alter fails in the database.
            AlterColumn("dbo.PmRequestForInfoes", "Status", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Restores Status as a nullable string column.
            AlterColumn("dbo.PmRequestForInfoes", "Status", c => c.String());
            DropColumn("dbo.PmRequestForInfoes", "ProjectNumber");
            // Dropping the table discards every stored response row.
            DropTable("dbo.PmRfiResponses");
        }
    }
}
