namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class employeeCodeOnChkHst : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(employeeCodeOnChkHst));
        
        string IMigrationMetadata.Id
        {
            get { return "201902252314254_employeeCodeOnChkHst"; }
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
