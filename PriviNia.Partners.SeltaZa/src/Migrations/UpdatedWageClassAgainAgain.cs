/*
 * Redefines WageClasses.Union_Code as optional text of up to 10 characters.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedWageClassAgainAgain : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.WageClasses", "Union_Code", c => c.String(maxLength: 10));
        }
        
        public override void Down()
        {
            // Down applies the same definition as Up, so rolling back leaves the column unchanged.
            AlterColumn("dbo.WageClasses", "Union_Code", c => c.String(maxLength: 10));
        }
    }
}
