using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PriviNia.Partners.SeltaZa.Migrations
{
    public sealed partial class PaContactTempRelation : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(PaContactTempRelation));

        string IMigrationMetadata.Id
        {
            get { return "201806221909552_PaContactTempRelation"; }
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
