/*
 * An Entity Framework 6 code-first migration that creates two tables, SubcontractExclusions and
 * SubcontractInclusions, with the same shape except for one text column, Exclusion in one and
 * Inclusion in the other. The migrations runner calls Up when it applies this migration and Down
 * when it reverts it. Down drops both tables, so it also discards any rows stored in them.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddInclusionExclusions : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the key, and the database generates its values as an identity.
            // ServiceId is a separate string with no unique constraint here. Columns not marked
            // nullable: false, such as the strings, TransmissionAttempts, LastAttemptDate,
            // LastTransmissionDate and ResponseId, accept NULL.
            CreateTable(
                "dbo.SubcontractExclusions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceId = c.String(),
                        HasError = c.Int(nullable: false),
                        Exclusion = c.String(),
                        ScopeOfWork = c.String(),
                        CreatedBy = c.Int(nullable: false),
                        AssignedToInternalUser = c.Int(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        LastUpdatedDate = c.DateTime(nullable: false),
                        TransmissionAttempts = c.Int(),
                        LastAttemptDate = c.Int(),
                        LastTransmissionDate = c.DateTime(),
                        ResponseId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // These are the same columns as the exclusions table, with Inclusion in place of
            // Exclusion. No foreign keys or indexes tie either table to other tables.
            CreateTable(
                "dbo.SubcontractInclusions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceId = c.String(),
                        HasError = c.Int(nullable: false),
                        Inclusion = c.String(),
                        ScopeOfWork = c.String(),
                        CreatedBy = c.Int(nullable: false),
                        AssignedToInternalUser = c.Int(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        LastUpdatedDate = c.DateTime(nullable: false),
                        TransmissionAttempts = c.Int(),
                        LastAttemptDate = c.Int(),
                        LastTransmissionDate = c.DateTime(),
                        ResponseId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.SubcontractInclusions");
            DropTable("dbo.SubcontractExclusions");
        }
    }
}
