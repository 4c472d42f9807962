/*
 * Entity Framework migration that links CrContacts, PaAddresses and PaPhones to dbo.PaContacts. Up
 * indexes each table's PaContactServiceDbId column and then makes it a foreign key to ServiceDbId.
 * Down removes these in the reverse order.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class PaContactRelations : DbMigration
    {
        public override void Up()
        {
            // Each child table gets an index on the column that the foreign keys below constrain.
            CreateIndex("dbo.CrContacts", "PaContactServiceDbId");
            CreateIndex("dbo.PaAddresses", "PaContactServiceDbId");
            CreateIndex("dbo.PaPhones", "PaContactServiceDbId");
            // ServiceDbId in dbo.PaContacts must be its primary key or unique, or creating these
            // constraints fails.
            AddForeignKey("dbo.CrContacts", "PaContactServiceDbId", "dbo.PaContacts", "ServiceDbId");
            AddForeignKey("dbo.PaAddresses", "PaContactServiceDbId", "dbo.PaContacts", "ServiceDbId");
            AddForeignKey("dbo.PaPhones", "PaContactServiceDbId", "dbo.PaContacts", "ServiceDbId");
        }
        
        public override void Down()
        {
            // Foreign keys are dropped before the indexes on the same columns, so Down undoes Up
            // step for step.
            DropForeignKey("dbo.PaPhones", "PaContactServiceDbId", "dbo.PaContacts");
            DropForeignKey("dbo.PaAddresses", "PaContactServiceDbId", "dbo.PaContacts");
            DropForeignKey("dbo.CrContacts", "PaContactServiceDbId", "dbo.PaContacts");
            DropIndex("dbo.PaPhones", new[] { "PaContactServiceDbId" });
            DropIndex("dbo.PaAddresses", new[] { "PaContactServiceDbId" });
            DropIndex("dbo.CrContacts", new[] { "PaContactServiceDbId" });
        }
    }
}
