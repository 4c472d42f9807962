/*
 * Changes SubcontractInclusionOrExclusions.UniqueAttachId from a GUID to nullable text, and
 * downgrade converts it back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class SubcontractInclusionandExclusions : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.SubcontractInclusionOrExclusions", "UniqueAttachId", c => c.String());
        }
        
        public override void Down()
        {
            // Any stored text that is not a valid GUID makes this conversion fail.
            AlterColumn("dbo.SubcontractInclusionOrExclusions", "UniqueAttachId", c => c.Guid());
        }
    }
}
