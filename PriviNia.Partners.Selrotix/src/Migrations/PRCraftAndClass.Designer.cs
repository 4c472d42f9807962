#pragma warning disable 1591

namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class PRCraftAndClass : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(PRCraftAndClass));
        
        string IMigrationMetadata.Id
        {
            get { return "201805102218544_PRCraftAndClass"; }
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
