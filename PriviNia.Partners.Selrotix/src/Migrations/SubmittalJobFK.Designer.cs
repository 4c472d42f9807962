namespace PriviNia.Partners.Selrotix.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SubmittalJobFK : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SubmittalJobFK));
        
        string IMigrationMetadata.Id {
            get { return "201703011645126_SubmittalJobFK"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
