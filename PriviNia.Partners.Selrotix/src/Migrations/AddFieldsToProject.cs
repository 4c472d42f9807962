/*
 * Extends the Jobs table with two optional date columns and five required decimal(18,2) amount
 * columns; Up adds them and Down drops them again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddFieldsToProject : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Jobs", "ProjCloseDate", c => c.DateTime());
            AddColumn("dbo.Jobs", "ActualCloseDate", c => c.DateTime());
            // These amount columns are non-nullable with precision 18 and scale 2, so they keep up
            // to 16 digits before the decimal point and 2 after.
            AddColumn("dbo.Jobs", "OrigContractAmt", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Jobs", "ContractAmt", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Jobs", "BilledAmt", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Jobs", "ReceivedAmt", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.Jobs", "CurrentRetainAmt", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
        
        /// <summary>
        /// Drops the columns in the reverse order of Up, so applying Up then Down leaves Jobs as it
        /// was before.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.Jobs", "CurrentRetainAmt");
            DropColumn("dbo.Jobs", "ReceivedAmt");
            DropColumn("dbo.Jobs", "BilledAmt");
            DropColumn("dbo.Jobs", "ContractAmt");
            DropColumn("dbo.Jobs", "OrigContractAmt");
            DropColumn("dbo.Jobs", "ActualCloseDate");
            DropColumn("dbo.Jobs", "ProjCloseDate");
        }
    }
}
