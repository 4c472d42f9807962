/*
 * Entity Framework code-first migration that adds separate header tables for AP and AR payments
 * and links each payment row to a header. Up creates both header tables, then adds a nullable
 * column, an index and a foreign key on each payment table. Down undoes those steps in the
 * opposite order, so every key is gone before the table it references is dropped.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddPaymentHeaders : DbMigration
    {
        /// <summary>
        /// Tables are created before the columns and keys, since each foreign key needs its
        /// referenced header table to exist first.
        /// </summary>
        public override void Up()
        {
            // ServiceDbId is an identity column, so the database assigns the key; the other
            // columns match those of the AR table below.
            CreateTable(
                "dbo.ApPaymentHeaders",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        TrxDbId = c.Int(nullable: false),
                        BatchDate = c.DateTime(nullable: false),
                        TrxDate = c.DateTime(nullable: false),
                        ModifiedBy = c.Int(),
                        CreatedBy = c.String(maxLength: 128),
                        Posted = c.Boolean(nullable: false),
                        ImportedBy = c.String(),
                        CurrencyCategory = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: true);
            
            CreateTable(
                "dbo.ArPaymentHeaders",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        TrxDbId = c.Int(nullable: false),
                        BatchDate = c.DateTime(nullable: false),
                        TrxDate = c.DateTime(nullable: false),
                        ModifiedBy = c.Int(),
                        CreatedBy = c.String(maxLength: 128),
                        Posted = c.Boolean(nullable: false),
                        ImportedBy = c.String(),
                        CurrencyCategory = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: true);
            
            // The new columns are nullable, so existing payment rows stay valid with no header
            // assigned.
            AddColumn("dbo.ApPayments", "ApPaymentHeaderSdbId", c => c.Int());
            AddColumn("dbo.ArPayments", "ArPaymentHeaderSbdId", c => c.Int());
            CreateIndex("dbo.ApPayments", "ApPaymentHeaderSdbId");
            CreateIndex("dbo.ArPayments", "ArPaymentHeaderSbdId");
            AddForeignKey("dbo.ApPayments", "ApPaymentHeaderSdbId", "dbo.ApPaymentHeaders", "ServiceDbId");
            AddForeignKey("dbo.ArPayments", "ArPaymentHeaderSbdId", "dbo.ArPaymentHeaders", "ServiceDbId");
        }
        
        /// <summary>
        /// Foreign keys are dropped first, then indexes and columns, and the header tables last,
        /// because a table can't be dropped while a key still references it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.ArPayments", "ArPaymentHeaderSbdId", "dbo.ArPaymentHeaders");
            DropForeignKey("dbo.ApPayments", "ApPaymentHeaderSdbId", "dbo.ApPaymentHeaders");
            DropIndex("dbo.ArPayments", new[] { "ArPaymentHeaderSbdId" });
            DropIndex("dbo.ApPayments", new[] { "ApPaymentHeaderSdbId" });
            DropColumn("dbo.ArPayments", "ArPaymentHeaderSbdId");
            DropColumn("dbo.ApPayments", "ApPaymentHeaderSdbId");
            DropTable("dbo.ArPaymentHeaders");
            DropTable("dbo.ApPaymentHeaders");
        }
    }
}
