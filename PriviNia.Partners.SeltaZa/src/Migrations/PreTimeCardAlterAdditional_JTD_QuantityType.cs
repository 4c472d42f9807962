/*
 * Turns the Additional_JTD_Quantity column of PreTimeCards from int into decimal(18,2), so
 * quantities can carry two decimal places.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PreTimeCardAlterAdditional_JTD_QuantityType : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.PreTimeCards", "Additional_JTD_Quantity", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // Reverting to int drops fractions such as the .75 in 3.75.
            AlterColumn("dbo.PreTimeCards", "Additional_JTD_Quantity", c => c.Int(nullable: false));
        }
    }
}
