namespace PriviNia.Partners.GenericConnector.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class IndexingProcessCacheTable : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(IndexingProcessCacheTable));
        
        string IMigrationMetadata.Id
        {
            get { return "202002271705278_IndexingProcessCacheTable"; }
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
