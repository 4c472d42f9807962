using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PriviNia.Partners.Sage300Cre.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ApDistributions : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ApDistributions));
        
        string IMigrationMetadata.Id
        {
            get { return "201704030520403_ApDistributions"; }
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
