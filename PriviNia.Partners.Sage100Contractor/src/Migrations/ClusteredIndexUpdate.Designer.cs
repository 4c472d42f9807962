namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public sealed partial class ClusteredIndexUpdate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ClusteredIndexUpdate));

        string IMigrationMetadata.Id
        {
            get { return "201805241618431_ClusteredIndexUpdate"; }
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
