namespace PriviNia.Partners.SeltaZa.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    // The designer half of this migration was not in the source; the id's time stamp places it
    // among the others by the tables it creates.
    public sealed partial class production_001 : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(production_001));
        
        string IMigrationMetadata.Id {
            get { return "201608082000000_production_001"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
