/*
 * Adds three nullable string columns to Jobs that hold insurance details. Down drops the same
 * three columns.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InsuranceNoteFieldsOnJobs : DbMigration
    {
        public override void Up()
        {
            // Each column is nullable, so rows that already exist need no default value.
            AddColumn("dbo.Jobs", "InsuranceCertificateHolder", c => c.String());
            AddColumn("dbo.Jobs", "InsuranceWaiverOfSubgrogationNames", c => c.String());
            AddColumn("dbo.Jobs", "InsuranceAdditionalInsuredNames", c => c.String());
        }
        
        public override void Down()
        {
            // Down drops the columns in the reverse of the order Up added them.
            DropColumn("dbo.Jobs", "InsuranceAdditionalInsuredNames");
            DropColumn("dbo.Jobs", "InsuranceWaiverOfSubgrogationNames");
            DropColumn("dbo.Jobs", "InsuranceCertificateHolder");
        }
    }
}
