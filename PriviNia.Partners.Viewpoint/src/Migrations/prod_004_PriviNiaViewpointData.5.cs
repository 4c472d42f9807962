/*
 * Entity Framework code-first migration whose Up step creates three staging tables, each keyed by
 * an auto-incrementing integer Id. The tables are defined independently, with no foreign keys or
 * indexes between them.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Applying the migration runs each CreateTable call in the order written. Each call
        /// becomes a CREATE TABLE statement, and a primary key is added through the chained
        /// PrimaryKey call.
        /// </summary>
        public override void Up()
        {
            // Plain c.String() columns have no maxLength, so on SQL Server they map to
            // nvarchar(max). The decimals use precision 18 and scale 2, which allows 16 digits
            // before the point; a value such as 87.456 is stored rounded to two places. The
            // date-named columns are declared as int, datetime or string, so any loader must
            // supply each in its declared type. Only Id, FirstBar1EntryId, CurrentTransaction,
            // BatchDataGuid and BatchSize reject nulls.
            CreateTable(
                "dbo.StagingViewpointMilestone",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DetailId = c.String(),
                        FirstBar1EntryId = c.Int(nullable: false),
                        ProjectMilestoneCode = c.String(),
                        ProjectCode = c.String(),
                        ProjectMilestoneType = c.String(),
                        ProjectName = c.String(),
                        RevenueMilestoneType = c.String(),
                        PercentComplete = c.Decimal(precision: 18, scale: 2),
                        PercentCompleteReference = c.Decimal(precision: 18, scale: 2),
                        PostingSequenceCode = c.String(),
                        CurrentEtcDate = c.Int(),
                        ProjectedComplDate = c.Int(),
                        BaseEarliestStartDate = c.Int(),
                        BaseEarliestFinishDate = c.DateTime(),
                        BaseLatestStartDate = c.DateTime(),
                        BaseLatestFinishDate = c.String(),
                        CurrentTransaction = c.Int(nullable: false),
                        CurrentFinancialInfoStartDate = c.DateTime(),
                        CurrentFinancialInfoEndDate = c.DateTime(),
                        BatchDataGuid = c.Long(nullable: false),
                        BatchSize = c.Int(nullable: false),
                        CreateDateTimeUTCOffset = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // IntegrationEventTable is a required single-byte char(1), because fixedLength and
            // unicode: false are set, so it holds exactly one character. CreateUser is a required
            // nvarchar(128). The other non-nullable columns have no default, so every insert must
            // supply the booleans, ApplyMethod, BatchReference, BatchDataGuid and BatchSize.
            CreateTable(
                "dbo.StagingViewpointVendor",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ExtractDatetime = c.String(),
                        Data = c.String(),
                        IntegrationEventTable = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        IntegrationEventTriggerCode = c.String(),
                        IntegrationEventInserted = c.String(),
                        Processed = c.Boolean(nullable: false),
                        ApplyMethod = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SendToRevenuePool = c.Boolean(nullable: false),
                        WarrantyBilling = c.Boolean(nullable: false),
                        BatchGroup = c.String(),
                        BatchReference = c.Int(nullable: false),
                        BatchQueueDateTime = c.DateTime(),
                        BatchPickupDateTime = c.DateTime(),
                        BatchDataGuid = c.Long(nullable: false),
                        BatchSize = c.Int(nullable: false),
                        CreateUser = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => t.Id);
            
            // IntegrationEventDeleted uses the same required char(1) shape as the vendor table's
            // event column. Here, however, IntegrationEventTable is an optional nvarchar(max).
            // Quantity and BatchReference are required integers.
            CreateTable(
                "dbo.StagingViewpointCollect",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Processed = c.Boolean(nullable: false),
                        ExtractDatetime = c.String(),
                        Data = c.String(),
                        IntegrationEventTable = c.String(),
                        IntegrationEventDeleted = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        BatchReference = c.Int(nullable: false),
                        BatchQueueDateTime = c.DateTime(),
                        BatchPickupDateTime = c.DateTime(),
                        BatchDataGuid = c.Long(nullable: false),
                        Quantity = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
    }
}
