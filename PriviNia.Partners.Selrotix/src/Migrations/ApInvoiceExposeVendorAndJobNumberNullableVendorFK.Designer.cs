namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ApInvoiceExposeVendorAndJobNumberNullableVendorFK : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApInvoiceExposeVendorAndJobNumberNullableVendorFK));
        
        string IMigrationMetadata.Id
        {
            get { return "201907221818458_ApInvoiceExposeVendorAndJobNumberNullableVendorFK"; }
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
