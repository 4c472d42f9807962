/*
 * Removes the code columns from Unions and WageClasses; Down puts them back as optional text of up
 * to 10 characters.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedUnionWageClass : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.Unions", "Company_Code");
            DropColumn("dbo.Unions", "Union_Code");
            DropColumn("dbo.WageClasses", "Company_Code");
            DropColumn("dbo.WageClasses", "Wage_Code");
        }
        
        public override void Down()
        {
            // Columns return in reverse of Up's order and start empty; values dropped by Up are
            // not restored.
            AddColumn("dbo.WageClasses", "Wage_Code", c => c.String(maxLength: 10));
            AddColumn("dbo.WageClasses", "Company_Code", c => c.String(maxLength: 10));
            AddColumn("dbo.Unions", "Union_Code", c => c.String(maxLength: 10));
            AddColumn("dbo.Unions", "Company_Code", c => c.String(maxLength: 10));
        }
    }
}
