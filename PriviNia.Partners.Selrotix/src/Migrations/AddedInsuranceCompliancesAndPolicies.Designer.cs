namespace PriviNia.Partners.Selrotix.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.SqlServer;
    using System.Resources;
    
    [GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddedInsuranceCompliancesAndPolicies : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedInsuranceCompliancesAndPolicies));
        
        string IMigrationMetadata.Id {
            get { return "201706191648465_AddedInsuranceCompliancesAndPolicies"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
