namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class PhaseDivisionRelationship : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(PhaseDivisionRelationship));
        
        string IMigrationMetadata.Id
        {
            get { return "201704202308001_PhaseDivisionRelationship"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.Phases", "SdbPhaseDivisionId", c => c.Int());
            CreateIndex("dbo.Phases", "SdbPhaseDivisionId");
            AddForeignKey("dbo.Phases", "SdbPhaseDivisionId", "dbo.PhaseDivisions", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Phases", "SdbPhaseDivisionId", "dbo.PhaseDivisions");
            DropIndex("dbo.Phases", new[] { "SdbPhaseDivisionId" });
            DropColumn("dbo.Phases", "SdbPhaseDivisionId");
        }
    }
}
