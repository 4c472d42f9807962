namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SalesPersonRef_ServiceIdOnClient : DbMigration
    {
        public override void Up()
        {
            // Turns the salesperson reference into an optional keyed link to Employees. Unlike the
            // job client change, no existing values are filled in here.
            AlterColumn("dbo.Clients", "SalespersonRef_ServiceId", c => c.Int());
            CreateIndex("dbo.Clients", "SalespersonRef_ServiceId");
            AddForeignKey("dbo.Clients", "SalespersonRef_ServiceId", "dbo.Employees", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Clients", "SalespersonRef_ServiceId", "dbo.Employees");
            DropIndex("dbo.Clients", new[] { "SalespersonRef_ServiceId" });
            AlterColumn("dbo.Clients", "SalespersonRef_ServiceId", c => c.String());
        }
    }
}
