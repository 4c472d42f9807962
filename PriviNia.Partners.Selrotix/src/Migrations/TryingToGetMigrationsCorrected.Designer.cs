namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class TryingToGetMigrationsCorrected : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(TryingToGetMigrationsCorrected));
        
        string IMigrationMetadata.Id
        {
            get { return "201706201941380_TryingToGetMigrationsCorrected"; }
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
