using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PriviNia.Partners.SeltaZa.Migrations
{
    public sealed partial class AddPrEmpUDF : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddPrEmpUDF));

        string IMigrationMetadata.Id
        {
            get { return "201806190635458_AddPrEmpUDF"; }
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
