/*
 * Makes four Transaction integer columns required and widens SubscriptionInfo.YPS_IssueGrantCount
 * from short to nullable int. Down undoes each change in reverse order.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateTransaction : DbMigration
    {
        public override void Up()
        {
            // Changing a column to NOT NULL needs every existing row to hold a value in it, or the
            // database rejects the alteration.
            AlterColumn("ViewPointData.Transaction", "CustGroup", c => c.Int(nullable: false));
            AlterColumn("ViewPointData.Transaction", "CustomerType", c => c.Int(nullable: false));
            AlterColumn("ViewPointData.Transaction", "PriceCode", c => c.Int(nullable: false));
            AlterColumn("ViewPointData.Transaction", "cobalt_orderaction", c => c.Int(nullable: false));
            AlterColumn("ViewPointData.SubscriptionInfo", "YPS_IssueGrantCount", c => c.Int());
        }
        
        public override void Down()
        {
            // A short cannot hold counts outside -32768 to 32767, so a value such as 40000 stored
            // while the column was an int blocks this narrowing.
            AlterColumn("ViewPointData.SubscriptionInfo", "YPS_IssueGrantCount", c => c.Short());
            AlterColumn("ViewPointData.Transaction", "cobalt_orderaction", c => c.Int());
            AlterColumn("ViewPointData.Transaction", "PriceCode", c => c.Int());
            AlterColumn("ViewPointData.Transaction", "CustomerType", c => c.Int());
            AlterColumn("ViewPointData.Transaction", "CustGroup", c => c.Int());
        }
    }
}
