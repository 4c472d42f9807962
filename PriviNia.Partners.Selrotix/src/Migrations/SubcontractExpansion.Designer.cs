namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SubcontractExpansion : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SubcontractExpansion));
        
        string IMigrationMetadata.Id
        {
            get { return "201706071811520_SubcontractExpansion"; }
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
