namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class prod_004_PriviNiaViewpointData : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(prod_004_PriviNiaViewpointData));
        
        string IMigrationMetadata.Id
        {
            get { return "201509241842375_prod_004_PriviNiaViewpointData"; }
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
