/*
 * Defines an Entity Framework code-first migration that creates the ServiceContracts table in Up
 * and drops it in Down. The other half of this partial class supplies the migration Id and the
 * stored target model, which the migrations runner uses to order and record this step.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddServiceContract : DbMigration
    {
        /// <summary>
        /// ServiceDbId is an identity integer and the primary key. Most string identifiers are
        /// capped at 120 characters, ParentId at 300 and CurrencyCode at 3.
        /// </summary>
        public override void Up()
        {
            // Balance and MRC are decimal(18,2), so they allow 16 digits before the point and 2
            // after. ExpirationDate gets GETUTCDATE() on the database server when an insert omits
            // it.
            CreateTable(
                "dbo.ServiceContracts",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceId = c.String(maxLength: 120),
                        ServiceCode = c.String(),
                        CreateDate = c.DateTime(),
                        LastUpdateDate = c.DateTime(),
                        AssignmentId = c.String(maxLength: 120),
                        ServiceStatusId = c.String(maxLength: 120),
                        ServiceStatus = c.String(),
                        Balance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MRC = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BillingId = c.String(maxLength: 120),
                        PhysicalAddressId = c.String(maxLength: 120),
                        SiteId = c.String(maxLength: 120),
                        PremisesId = c.String(maxLength: 120),
                        DaysInService = c.Int(nullable: false),
                        CurrencyCode = c.String(maxLength: 3),
                        ParentId = c.String(maxLength: 300),
                        ExpirationDate = c.DateTime(nullable: false, defaultValueSql: "GETUTCDATE()"),
                        ContractLastUpdatedDate = c.DateTime(nullable: false),
                        Processed = c.Int(nullable: false),
                        SourceAvailable = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            // Dropping the table also deletes every row in it, so running Down loses the stored
            // contract data.
            DropTable("dbo.ServiceContracts");
        }
    }
}
