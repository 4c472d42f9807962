namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddingECMToApLines : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddingECMToApLines));
        
        string IMigrationMetadata.Id
        {
            get { return "201904251607147_AddingECMToApLines"; }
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
