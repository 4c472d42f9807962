namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddUploadTypeToProcessCache : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddUploadTypeToProcessCache));
        
        string IMigrationMetadata.Id
        {
            get { return "201710301947164_AddUploadTypeToProcessCache"; }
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
