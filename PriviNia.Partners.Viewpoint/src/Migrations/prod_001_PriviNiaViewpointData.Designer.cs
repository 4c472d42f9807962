namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class prod_001_PriviNiaViewpointData : IMigrationMetadata
    {
    }
}
