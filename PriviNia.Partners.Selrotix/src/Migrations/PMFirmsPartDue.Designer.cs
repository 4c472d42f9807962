namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class PMFirmsPartDue : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(PMFirmsPartDue));
        
        string IMigrationMetadata.Id
        {
            get { return "201612192338102_PMFirmsPartDue"; }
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
