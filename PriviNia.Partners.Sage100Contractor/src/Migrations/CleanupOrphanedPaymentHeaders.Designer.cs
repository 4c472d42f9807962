namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class CleanupOrphanedPaymentHeaders : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CleanupOrphanedPaymentHeaders));

        string IMigrationMetadata.Id
        {
            get { return "201801182348059_CleanupOrphanedPaymentHeaders"; }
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
