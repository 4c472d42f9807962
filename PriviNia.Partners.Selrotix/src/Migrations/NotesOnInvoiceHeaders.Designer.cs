namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class NotesOnInvoiceHeaders : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(NotesOnInvoiceHeaders));
        
        string IMigrationMetadata.Id
        {
            get { return "201901080014539_NotesOnInvoiceHeaders"; }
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
