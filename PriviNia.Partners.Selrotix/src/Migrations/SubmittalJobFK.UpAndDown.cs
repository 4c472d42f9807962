using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Linq;

namespace PriviNia.Partners.Selrotix.Migrations
{
    public partial class SubmittalJobFK : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Submittals",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceSubmittalId = c.String(),
                        ServiceUID = c.String(),
                        TenantId = c.String(),
                        ServiceJobId = c.Int(),
                        ServiceJobUID = c.String(),
                        VPCompany = c.Int(),
                        VendorGroup = c.String(),
                        Vendor = c.Int(),
                        VendorContact = c.String(),
                        SubCo = c.Int(),
                        Job = c.Int(),
                        Seq = c.Int(),
                        Item = c.Int(),
                        JCCo = c.Int(),
                        JBNotify1 = c.Int(),
                        JBNotify2 = c.Int(),
                        DateRequired = c.DateTime(),
                        DateClosed = c.DateTime(),
                        Description = c.String(),
                        EmailAddress = c.String(),
                        Phase = c.Int(),
                        UploadVersion = c.Int(),
                        StandardSubmitTo = c.Int(nullable: false),
                        BatchId = c.Int(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        JobSdbId = c.Int(),
                        Revision = c.Int(),
                        UploadPDF = c.Boolean(nullable: false),
                        DataHash = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId)
                .Index(t => t.JobSdbId);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Submittals", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.Submittals", new[] { "JobSdbId" });
            DropTable("dbo.Submittals");
        }
    }
}
