namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class CommitmentTimeStampToString : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CommitmentTimeStampToString));
        
        string IMigrationMetadata.Id
        {
            get { return "201708150456104_CommitmentTimeStampToString"; }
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
