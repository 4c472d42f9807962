namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class callapsedMigrationsLastHope : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(callapsedMigrationsLastHope));
        
        string IMigrationMetadata.Id
        {
            get { return "201807061005417_callapsedMigrationsLastHope"; }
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
