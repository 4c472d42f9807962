namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ApInvoiceVpValidationProps : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApInvoiceVpValidationProps));
        
        string IMigrationMetadata.Id
        {
            get { return "201903252117199_ApInvoiceVpValidationProps"; }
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
