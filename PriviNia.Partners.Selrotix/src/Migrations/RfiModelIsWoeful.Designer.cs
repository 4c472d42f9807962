namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class RfiModelIsWoeful : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RfiModelIsWoeful));
        
        string IMigrationMetadata.Id
        {
            get { return "201712070203201_RfiModelIsWoeful"; }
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
