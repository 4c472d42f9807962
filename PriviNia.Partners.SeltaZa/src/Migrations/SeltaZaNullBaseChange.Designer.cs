using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PriviNia.Partners.SeltaZa.Migrations
{
    public sealed partial class SeltaZaNullBaseChange : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SeltaZaNullBaseChange));

        string IMigrationMetadata.Id
        {
            get { return "201806140444068_SeltaZaNullBaseChange"; }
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
