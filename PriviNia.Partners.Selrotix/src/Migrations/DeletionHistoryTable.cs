/*
 * Defines an Entity Framework 6 code-first migration that creates the dbo.AuditHistories table and
 * can remove it again. Up builds the table with its columns, then adds a nonclustered primary key
 * on ServiceDbId and a unique clustered index over OrganizationId plus ServiceDbId. Down undoes
 * these in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class DeletionHistoryTable : DbMigration
    {
        /// <summary>
        /// Applied when migrating forward; the nvarchar, xml and datetime2 store types are passed
        /// to the provider as written.
        /// </summary>
        public override void Up()
        {
            // The primary key is declared nonclustered so that the composite index can be the
            // clustered one, which orders rows by OrganizationId first. That index can be unique
            // because it contains the identity key. Columns with defaultValueSql get those
            // defaults on the server side, so Processed and RetryCount start at 0, and Active and
            // AutoRetry start at 1.
            CreateTable(
                "dbo.AuditHistories",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        EntityType = c.String(maxLength: 255, storeType: "nvarchar"),
                        EntityId = c.String(maxLength: 255, storeType: "nvarchar"),
                        Type = c.Int(nullable: false),
                        TableName = c.String(nullable: false, maxLength: 255, storeType: "nvarchar"),
                        Changed = c.String(storeType: "xml"),
                        Arrived = c.DateTime(nullable: false, precision: 0, storeType: "datetime2"),
                        Msg = c.String(maxLength: 512, storeType: "nvarchar"),
                        ContextData = c.String(maxLength: 512, storeType: "nvarchar"),
                        Processed = c.Boolean(nullable: false, defaultValueSql: "0"),
                        RetryCount = c.Int(nullable: false, defaultValueSql: "0"),
                        LastTimeProcessed = c.DateTime(nullable: false, precision: 0, storeType: "datetime2"),
                        CreatedDate = c.DateTime(nullable: false, precision: 0, storeType: "datetime2"),
                        ModifiedUtc = c.DateTime(nullable: false, precision: 0, storeType: "datetime2"),
                        Insert = c.Int(nullable: false),
                        Update = c.Int(nullable: false),
                        Active = c.Boolean(nullable: false, defaultValueSql: "1"),
                        Src = c.String(maxLength: 255, storeType: "nvarchar"),
                        HostKey = c.String(maxLength: 255, storeType: "nvarchar"),
                        CheckSum = c.DateTime(nullable: false, precision: 0, storeType: "datetime2"),
                        UserKey = c.Int(nullable: false),
                        ProcessTimeMs = c.Int(nullable: false),
                        AutoRetry = c.Boolean(nullable: false, defaultValueSql: "1"),
                        CCH = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: false)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, name: "AK_OrganizationId_PrimaryKey", unique: true, clustered: true);
            
        }
        
        public override void Down()
        {
            // The named index is dropped before its table, mirroring Up in reverse.
            DropIndex("dbo.AuditHistories", "AK_OrganizationId_PrimaryKey");
            DropTable("dbo.AuditHistories");
        }
    }
}
