/*
 * Swaps WageClasses' Union_Code_Number column back to Union_Code, both up to 10 characters; Down
 * reverses it.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedWageClassAgain : DbMigration
    {
        public override void Up()
        {
            // The new column starts empty; values are not carried across.
            AddColumn("dbo.WageClasses", "Union_Code", c => c.String(maxLength: 10));
            DropColumn("dbo.WageClasses", "Union_Code_Number");
        }
        
        public override void Down()
        {
            AddColumn("dbo.WageClasses", "Union_Code_Number", c => c.String(maxLength: 10));
            DropColumn("dbo.WageClasses", "Union_Code");
        }
    }
}
