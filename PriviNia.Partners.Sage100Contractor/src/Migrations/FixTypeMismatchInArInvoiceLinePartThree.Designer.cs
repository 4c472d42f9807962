namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class FixTypeMismatchInArInvoiceLinePartThree : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FixTypeMismatchInArInvoiceLinePartThree));
        
        string IMigrationMetadata.Id
        {
            get { return "201802210229447_FixTypeMismatchInArInvoiceLinePartThree"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
