namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddSmFieldsToApInvoiceLine : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSmFieldsToApInvoiceLine));
        
        string IMigrationMetadata.Id
        {
            get { return "201910012125038_AddSmFieldsToApInvoiceLine"; }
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
