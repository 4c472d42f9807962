namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class InvoiceChanges : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(InvoiceChanges));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201606032003245_InvoiceChanges"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return this.Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "Company", c => c.Int(nullable: false));
            AlterColumn("dbo.ApInvoiceLineVps", "LineType", c => c.Int());
            AlterColumn("dbo.ApInvoiceLineVps", "CostType", c => c.Int());
            DropColumn("dbo.ApInvoiceVps", "ExpenseAccount");
            DropColumn("dbo.ArInvoiceVps", "IncomeAccount");
            DropColumn("dbo.ArInvoiceVps", "ReviewerGroup");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ArInvoiceVps", "ReviewerGroup", c => c.String(maxLength: 30));
            AddColumn("dbo.ArInvoiceVps", "IncomeAccount", c => c.String(maxLength: 35));
            AddColumn("dbo.ApInvoiceVps", "ExpenseAccount", c => c.String(maxLength: 35));
            AlterColumn("dbo.ApInvoiceLineVps", "CostType", c => c.Int(nullable: false));
            AlterColumn("dbo.ApInvoiceLineVps", "LineType", c => c.Int(nullable: false));
            DropColumn("dbo.ApInvoiceLineVps", "Company");
        }
    }
}
