namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddCostCenterToJobs : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddCostCenterToJobs));
        
        string IMigrationMetadata.Id
        {
            get { return "201901101429420_AddCostCenterToJobs"; }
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
