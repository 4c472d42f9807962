namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AdjustingDecimalAccuracy : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AdjustingDecimalAccuracy));
        
        string IMigrationMetadata.Id
        {
            get { return "201802281723094_AdjustingDecimalAccuracy"; }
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
