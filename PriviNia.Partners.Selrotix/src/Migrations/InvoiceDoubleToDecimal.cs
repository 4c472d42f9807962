namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class InvoiceDoubleToDecimal : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(InvoiceDoubleToDecimal));
        
        string IMigrationMetadata.Id
        {
            get { return "201902181438197_InvoiceDoubleToDecimal"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AlterColumn("dbo.ApInvoiceLineVps", "TaxBasis", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.ApInvoiceLineVps", "TaxAmount", c => c.Decimal(precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ApInvoiceLineVps", "TaxAmount", c => c.Double());
            AlterColumn("dbo.ApInvoiceLineVps", "TaxBasis", c => c.Double());
        }
    }
}
