using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
    
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class jobPhases : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(jobPhases));
        
        string IMigrationMetadata.Id
        {
            get { return "201711300112275_jobPhases"; }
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
