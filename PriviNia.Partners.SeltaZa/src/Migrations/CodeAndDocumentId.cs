/*
 * Adds a DocumentId text column to employee images and a PurposedEmployeeCode text column to
 * onboarding records. Both are nullable, so existing rows need no value.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CodeAndDocumentId : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EmployeeImages", "DocumentId", c => c.String());
            AddColumn("dbo.EmployeeOnBoards", "PurposedEmployeeCode", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.EmployeeOnBoards", "PurposedEmployeeCode");
            DropColumn("dbo.EmployeeImages", "DocumentId");
        }
    }
}
