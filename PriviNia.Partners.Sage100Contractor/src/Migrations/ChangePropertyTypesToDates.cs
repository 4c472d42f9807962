/*
 * Entity Framework code-first migration that switches eleven date columns on the dbo.Jobs table to
 * DateTime in Up and back to strings in Down. The migration id and target model come from the
 * companion metadata partial class.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangePropertyTypesToDates : DbMigration
    {
        public override void Up()
        {
            // The database converts each existing value while it alters the column, so a stored
            // string it cannot read as a date makes that step fail.
            AlterColumn("dbo.Jobs", "BidOpenDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "PlansReceivedDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "BidCompletedDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "ContractDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "PrelienDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "StartDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "EndDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "LienFiledDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "LienReleasedDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "EstClosingDate", c => c.DateTime());
            AlterColumn("dbo.Jobs", "ActualClosingDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // Columns are reverted in the reverse of Up's order. String() with no length turns
            // each column back into an unbounded text column.
            AlterColumn("dbo.Jobs", "ActualClosingDate", c => c.String());
            AlterColumn("dbo.Jobs", "EstClosingDate", c => c.String());
            AlterColumn("dbo.Jobs", "LienReleasedDate", c => c.String());
            AlterColumn("dbo.Jobs", "LienFiledDate", c => c.String());
            AlterColumn("dbo.Jobs", "EndDate", c => c.String());
            AlterColumn("dbo.Jobs", "StartDate", c => c.String());
            AlterColumn("dbo.Jobs", "PrelienDate", c => c.String());
            AlterColumn("dbo.Jobs", "ContractDate", c => c.String());
            AlterColumn("dbo.Jobs", "BidCompletedDate", c => c.String());
            AlterColumn("dbo.Jobs", "PlansReceivedDate", c => c.String());
            AlterColumn("dbo.Jobs", "BidOpenDate", c => c.String());
        }
    }
}
