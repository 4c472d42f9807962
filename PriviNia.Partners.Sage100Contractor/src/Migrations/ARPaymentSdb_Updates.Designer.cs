namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ARPaymentSdb_Updates : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ARPaymentSdb_Updates));
        
        string IMigrationMetadata.Id
        {
            get { return "201710180209212_ARPaymentSdb_Updates"; }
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
