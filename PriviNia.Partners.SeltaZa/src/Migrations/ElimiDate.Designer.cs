namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ElimiDate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ElimiDate));
        
        string IMigrationMetadata.Id
        {
            get { return "201612272257468_ElimiDate"; }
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
