/*
 * Schema migration linking jobs to customers: Up adds two nullable integer columns, indexes the
 * link column and constrains it to customer ids, and Down reverses these steps.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class prod_002_PriviNiaViewpointData : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Jobs", "CustomerCode", c => c.Int());
            AddColumn("dbo.Jobs", "Customer_Id", c => c.Int());
            CreateIndex("dbo.Jobs", "Customer_Id");
            // With cascade delete off, deleting a customer still referenced by a job is refused
            // rather than removing its jobs.
            AddForeignKey("dbo.Jobs", "Customer_Id", "dbo.Customers", "Id", cascadeDelete: false);
        }
        
        public override void Down()
        {
            // The constraint goes first, since the column it references cannot be dropped while it
            // exists.
            DropForeignKey("dbo.Jobs", "Customer_Id", "dbo.Customers");
            DropIndex("dbo.Jobs", new[] { "Customer_Id" });
            DropColumn("dbo.Jobs", "Customer_Id");
            DropColumn("dbo.Jobs", "CustomerCode");
        }
    }
}
