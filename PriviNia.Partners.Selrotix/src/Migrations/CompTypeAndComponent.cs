/*
 * Entity Framework migration that adds two nullable string columns, Component and CompType, to
 * dbo.ApInvoiceLineVps. Rolling back removes them again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CompTypeAndComponent : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "Component", c => c.String());
            AddColumn("dbo.ApInvoiceLineVps", "CompType", c => c.String());
        }
        
        public override void Down()
        {
            // Drops the columns in reverse order of Up and discards any stored values.
            DropColumn("dbo.ApInvoiceLineVps", "CompType");
            DropColumn("dbo.ApInvoiceLineVps", "Component");
        }
    }
}
