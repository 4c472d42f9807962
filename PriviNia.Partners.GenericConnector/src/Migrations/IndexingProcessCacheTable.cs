/*
 * Reworks indexing on dbo.ProcessCaches. The Id primary key becomes nonclustered and ObjectName is
 * capped at 250 characters. A unique (OrganizationId, Id) index and an (OrganizationId,
 * ObjectName) index including Processed are added. Down undoes these steps in reverse order.
 */
using System;
using System.Data.Entity.Migrations;

namespace PriviNia.Partners.GenericConnector.Migrations
{
    public partial class IndexingProcessCacheTable : DbMigration
    {
        public override void Up()
        {
            // The key is dropped first so that it can be recreated as nonclustered below.
            Sql("ALTER TABLE dbo.ProcessCaches DROP CONSTRAINT [PK_dbo.ProcessCaches]");
            // A length limit is needed because SQL Server cannot use an unlimited-length string as
            // an index key column.
            AlterColumn("dbo.ProcessCaches", "ObjectName", c => c.String(maxLength: 250));
            CreateIndex("dbo.ProcessCaches", new[] { "OrganizationId", "Id" }, unique: true, name: "AK_OrganizationId_PrimaryKey");
            Sql("ALTER TABLE [dbo].ProcessCaches ADD CONSTRAINT [PK_dbo.ProcessCaches] PRIMARY KEY NONCLUSTERED  (  [Id] ASC  )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
            
            // The existence check keeps this step from failing when the index is already present.
            Sql(@"IF NOT EXISTS (
    SELECT 1
    FROM sys.indexes 
    WHERE object_id = OBJECT_ID('dbo.ProcessCaches')
    AND name='OrgId_ObjectName_IX') CREATE NONCLUSTERED INDEX [OrgId_ObjectName_IX] ON [dbo].[ProcessCaches]
(
	[OrganizationId] ASC,
	[ObjectName] ASC
)
INCLUDE ([Processed]) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON)");
        }
        
        public override void Down()
        {
            // The ObjectName index is dropped first, because it would block widening the column
            // back to unlimited length.
            DropIndex("dbo.ProcessCaches", "OrgId_ObjectName_IX");
            DropIndex("dbo.ProcessCaches", "AK_OrganizationId_PrimaryKey");
            // The primary key is rebuilt as clustered, as it was before Up ran.
            Sql("ALTER TABLE dbo.ProcessCaches DROP CONSTRAINT [PK_dbo.ProcessCaches]");
            AlterColumn("dbo.ProcessCaches", "ObjectName", c => c.String());
            Sql(@"ALTER TABLE [dbo].ProcessCaches ADD CONSTRAINT [PK_dbo.ProcessCaches] PRIMARY KEY CLUSTERED  (  [Id] ASC  )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
        }
    }
}
