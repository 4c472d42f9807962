namespace PriviNia.Partners.GenericConnector.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ModeOnProcessCaches : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModeOnProcessCaches));
        
        string IMigrationMetadata.Id
        {
            get { return "201907241615282_ModeOnProcessCaches"; }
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
