namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class jobcostcodescomps : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(jobcostcodescomps));
        
        string IMigrationMetadata.Id
        {
            get { return "201712190132502_jobcostcodescomps"; }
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
