namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SalesPersonRef_ServiceIdOnClient : DbMigration
    {
        public override void Up()
        {
            // Turns the salesperson reference into an optional keyed link to Employees. Before the
            // type change, each value is rebuilt from the employee whose Id is the salesperson ref,
            // or NULL where none matches, so it converts and satisfies the key.
            Sql("\r\nUPDATE c\r\nSET SalespersonRef_ServiceId = e.ServiceDbId\r\nFROM Clients c\r\nLEFT JOIN Employees e ON e.Id = c.SalespersonRef AND e.OrganizationId = c.OrganizationId");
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
