namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddClientKeyToJob : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Jobs", "ClientRef_ServiceId", c => c.Int());
            CreateIndex("dbo.Jobs", "ClientRef_ServiceId");
            // Runs before the key is added. Values come from Clients, or are NULL where no client matches, so they satisfy the key.
            // Matching on organization as well keeps equal refs in different organizations apart.
            Sql("\r\nUPDATE j\r\nSET ClientRef_ServiceId = c.ServiceDbId\r\nFROM Jobs j\r\nLEFT JOIN Clients c ON c.ObjectRef = j.ClientRef AND c.OrganizationId = j.OrganizationId");

            AddForeignKey("dbo.Jobs", "ClientRef_ServiceId", "dbo.Clients", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Jobs", "ClientRef_ServiceId", "dbo.Clients");
            DropIndex("dbo.Jobs", new[] { "ClientRef_ServiceId" });
            AlterColumn("dbo.Jobs", "ClientRef_ServiceId", c => c.String());
        }
    }
}
