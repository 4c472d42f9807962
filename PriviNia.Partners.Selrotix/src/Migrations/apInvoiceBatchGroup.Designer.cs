namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class apInvoiceBatchGroup : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(apInvoiceBatchGroup));
        
        string IMigrationMetadata.Id
        {
            get { return "201907171833375_apInvoiceBatchGroup"; }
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
