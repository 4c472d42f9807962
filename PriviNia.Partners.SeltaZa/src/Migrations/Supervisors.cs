/*
 * Entity Framework migration that creates the SupervisorEmployees table and replaces the Employees
 * column EffectiveDateTime with EffectiveDate; Down restores the old column and drops the table.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Supervisors : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is an identity column and the sole primary key; PrimaryType and
            // PrimaryValue are capped at 3 and 300 characters, and SortOrder is the only nullable
            // non-string column.
            CreateTable(
                "dbo.SupervisorEmployees",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Code = c.String(),
                        Description = c.String(),
                        Instructions = c.String(),
                        Primary = c.Int(nullable: false),
                        PrimaryType = c.String(maxLength: 3),
                        PrimaryValue = c.String(maxLength: 300),
                        EffectiveDate = c.DateTime(nullable: false),
                        ExpirationDate = c.DateTime(nullable: false),
                        SortOrder = c.Int(),
                        Private = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.Employees", "EffectiveDate", c => c.DateTime(nullable: false));
            // Existing EffectiveDateTime values are not copied into EffectiveDate before this
            // drop.
            DropColumn("dbo.Employees", "EffectiveDateTime");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Employees", "EffectiveDateTime", c => c.DateTime(nullable: false));
            DropColumn("dbo.Employees", "EffectiveDate");
            DropTable("dbo.SupervisorEmployees");
        }
    }
}
