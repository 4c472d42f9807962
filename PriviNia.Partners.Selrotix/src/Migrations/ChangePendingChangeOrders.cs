namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// We weren't using Project/Company/Contract because they were an unreliable method of mapping the PCCO to a Job in our database. So, we're changing this to JobId
    /// </summary>
    public partial class ChangePendingChangeOrders : DbMigration
    {
        public override void Up()
        {
            this.AddColumn("dbo.PendingChangeOrders", "JobId", c => c.Int(false, false, null, null, null, null, null));
            this.CreateIndex("dbo.PendingChangeOrders", "JobId");
            // Cascade delete is on, so deleting a Job also deletes its pending change orders.
            this.AddForeignKey("dbo.PendingChangeOrders", "JobId", "dbo.Jobs", "ServiceDbId", true);
            this.DropColumn("dbo.PendingChangeOrders", "Project");
            this.DropColumn("dbo.PendingChangeOrders", "Contract");
            this.DropColumn("dbo.PendingChangeOrders", "Company");
        }
        
        public override void Down()
        {
            // These columns come back without their former values, and Company is not nullable.
            this.AddColumn("dbo.PendingChangeOrders", "Company", c => c.Int(false, false, null, null, null, null, null));
            this.AddColumn("dbo.PendingChangeOrders", "Contract", c => c.String());
            this.AddColumn("dbo.PendingChangeOrders", "Project", c => c.String());
            // The key goes before its index and column, because a column cannot be dropped while a
            // constraint still uses it.
            this.DropForeignKey("dbo.PendingChangeOrders", "JobId", "dbo.Jobs");
            this.DropIndex("dbo.PendingChangeOrders", new[] {"JobId"});
            this.DropColumn("dbo.PendingChangeOrders", "JobId");
        }
    }
}
