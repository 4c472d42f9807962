namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddfieldToProcessCache : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddfieldToProcessCache));
        
        string IMigrationMetadata.Id
        {
            get { return "201710302204342_AddfieldToProcessCache"; }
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
