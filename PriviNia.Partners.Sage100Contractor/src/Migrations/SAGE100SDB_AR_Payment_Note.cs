namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.CodeDom.Compiler;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SAGE100SDB_AR_Payment_Note : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(SAGE100SDB_AR_Payment_Note));

        string IMigrationMetadata.Id
        {
            get { return "201708311548310_SAGE100SDB_AR_Payment_Note"; }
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
