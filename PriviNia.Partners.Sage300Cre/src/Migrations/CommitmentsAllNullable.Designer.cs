namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class CommitmentsAllNullable : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CommitmentsAllNullable));
        
        string IMigrationMetadata.Id
        {
            get { return "201708141923173_CommitmentsAllNullable"; }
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
