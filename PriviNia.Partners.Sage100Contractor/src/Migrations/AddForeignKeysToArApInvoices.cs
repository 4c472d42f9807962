/*
 * Links payable invoices to Vendors and receivable invoices to Jobs by ServiceDbId keys; Up builds
 * and fills the new columns, and Down drops them and adds the old ones back.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddForeignKeysToArApInvoices : DbMigration
    {
        /// <summary>
        /// Replaces the plain vendor and job reference columns with required keyed links, filled
        /// from the old vendor and job numbers. The old columns are dropped only after the links
        /// are in place.
        /// </summary>
        public override void Up()
        {
            AddColumn("dbo.ApInvoices", "VendorSdbId", c => c.Int(nullable: false));
            AddColumn("dbo.ArInvoices", "JobSdbId", c => c.Int(nullable: false));
            CreateIndex("dbo.ApInvoices", "VendorSdbId");
            CreateIndex("dbo.ArInvoices", "JobSdbId");
            // VendorId is cast to text so it can be compared with ObjectRef, and the inner join
            // updates only invoices whose vendor exists in the same organization.
            Sql("\r\nUPDATE a\r\nSET VendorSdbId = v.ServiceDbId\r\nFROM ApInvoices a\r\nINNER JOIN Vendors v ON v.ObjectRef = CAST(a.VendorId AS nvarchar(128)) AND v.OrganizationId = a.OrganizationId");
            Sql("\r\nUPDATE a\r\nSET JobSdbId = j.ServiceDbId\r\nFROM ArInvoices a\r\nINNER JOIN Jobs j ON j.ObjectRef = a.JobRef AND j.OrganizationId = a.OrganizationId");
            // The keys are added only after both updates, so they check the filled values.
            AddForeignKey("dbo.ApInvoices", "VendorSdbId", "dbo.Vendors", "ServiceDbId");
            AddForeignKey("dbo.ArInvoices", "JobSdbId", "dbo.Jobs", "ServiceDbId");
            // The old columns are dropped last because both updates read them.
            DropColumn("dbo.ApInvoices", "VendorId");
            DropColumn("dbo.ArInvoices", "JobRef");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ArInvoices", "JobRef", c => c.String());
            AddColumn("dbo.ApInvoices", "VendorId", c => c.Int());
            // Keys and indexes are removed before the columns they cover can be dropped, and the
            // columns added back hold no values.
            DropForeignKey("dbo.ArInvoices", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.ApInvoices", "VendorSdbId", "dbo.Vendors");
            DropIndex("dbo.ArInvoices", new[] { "JobSdbId" });
            DropIndex("dbo.ApInvoices", new[] { "VendorSdbId" });
            DropColumn("dbo.ArInvoices", "JobSdbId");
            DropColumn("dbo.ApInvoices", "VendorSdbId");
        }
    }
}
