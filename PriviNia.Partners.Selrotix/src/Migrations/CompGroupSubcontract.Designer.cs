namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Infrastructure;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class CompGroupSubcontract : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CompGroupSubcontract));
        
        string IMigrationMetadata.Id
        {
            get { return "201901022113490_CompGroupSubcontract"; }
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
