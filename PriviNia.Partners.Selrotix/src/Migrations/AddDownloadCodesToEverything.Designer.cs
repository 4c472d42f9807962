namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddDownloadCodesToEverything : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddDownloadCodesToEverything));
        
        string IMigrationMetadata.Id
        {
            get { return "201710120039294_AddDownloadCodesToEverything"; }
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
