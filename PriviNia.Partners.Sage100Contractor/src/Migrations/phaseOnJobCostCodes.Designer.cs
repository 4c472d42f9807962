using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
    
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class phaseOnJobCostCodes : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(phaseOnJobCostCodes));
        
        string IMigrationMetadata.Id
        {
            get { return "201711292254190_phaseOnJobCostCodes"; }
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
