namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class scaleTicketBool : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(scaleTicketBool));
        
        string IMigrationMetadata.Id
        {
            get { return "201612152302400_scaleTicketBool"; }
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
