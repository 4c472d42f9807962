/*
 * Entity Framework 6 migration that adds the dbo.ApInvoiceDistributions table, tied to
 * dbo.ApInvoices, and removes it again on rollback. Up builds the table, its primary key, a
 * foreign key and an index. Down undoes those steps in reverse order.
 */
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ApDistributions : DbMigration
    {
        /// <summary>
        /// ServiceDbId is the identity primary key. PostingSegmentOne is the only column with a
        /// length limit (128); the other string columns have none.
        /// </summary>
        public override void Up()
        {
            // With cascade delete, removing an ApInvoices row also removes its distribution rows.
            // The index covers the ApInvoice_Id foreign key column.
            CreateTable(
                "dbo.ApInvoiceDistributions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceUId = c.Int(nullable: false),
                        Tenant_Id = c.String(),
                        UserName = c.String(),
                        IPAddress = c.String(),
                        ADContainer = c.String(),
                        ADObjectID = c.String(),
                        ADObjectGuid = c.String(),
                        BatchNumber = c.String(),
                        ExternalReference = c.String(),
                        Description = c.String(),
                        AccountNumber = c.String(),
                        AccountDescription = c.String(),
                        ApInvoice_Id = c.Int(nullable: false),
                        PostDate = c.DateTime(nullable: false),
                        PeriodId = c.DateTime(nullable: false),
                        Posted = c.Int(),
                        PostingSegmentOne = c.String(maxLength: 128),
                        IsDeleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ApInvoices", t => t.ApInvoice_Id, cascadeDelete: true)
                .Index(t => t.ApInvoice_Id);
            
        }
        
        public override void Down()
        {
            // Undoes Up in reverse: the foreign key first, then the index, then the table.
            DropForeignKey("dbo.ApInvoiceDistributions", "ApInvoice_Id", "dbo.ApInvoices");
            DropIndex("dbo.ApInvoiceDistributions", new[] { "ApInvoice_Id" });
            DropTable("dbo.ApInvoiceDistributions");
        }
    }
    
}
