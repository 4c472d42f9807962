/*
 * Entity Framework migration that adds two string columns, StagingFirstName and StagingLastName,
 * to the PrmMasterEmployeeTms table on Up and drops them again on Down.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddColumnForSplittingFirstNameLastName : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PrmMasterEmployeeTms", "StagingFirstName", c => c.String());
            AddColumn("dbo.PrmMasterEmployeeTms", "StagingLastName", c => c.String());
        }
        
        public override void Down()
        {
            // Down drops the columns in the reverse of the order Up added them.
            DropColumn("dbo.PrmMasterEmployeeTms", "StagingLastName");
            DropColumn("dbo.PrmMasterEmployeeTms", "StagingFirstName");
        }
    }
}
