/*
 * Defines an Entity Framework 6 code-based migration that creates three flat tables when applied
 * and drops them when reverted. Its other partial half supplies the migration id, a null source
 * and a target model read from resources under "Target". Entity Framework uses the id to order
 * this migration among others and the target to compare models. The migrations runtime calls Up
 * and Down rather than application code, and Down removes exactly the tables Up adds.
 */
using System;
using System.Data.Entity.Migrations;

namespace PriviNia.Partners.Sage300Cre.Migrations
{
    public partial class prsModels : DbMigration
    {
        /// <summary>
        /// Builds three independent tables; none references another, so no foreign keys or indexes
        /// beyond each primary key are created. Every column is declared non-nullable, so each
        /// insert has to supply a value for all of them.
        /// </summary>
        public override void Up()
        {
            // ServiceDbId is an identity column, so the database assigns its values, and it is the
            // table's only key. Every string column is limited to 128 characters. Flag-like fields
            // such as onhold, temporary and BackgroundCheck are stored as plain integers rather
            // than booleans.
            CreateTable(
                 "dbo.PrsSystemCertifiedClasses",
                 c => new
                     {
                         ServiceDbId = c.Int(nullable: false, identity: true),
                         OEA = c.Int(nullable: false),
                         ChildClassification = c.String(nullable: false, maxLength: 128),
                         EligibilityCategory = c.String(nullable: false, maxLength: 128),
                         SocialSecurityNumber = c.String(nullable: false, maxLength: 128),
                         CertificationDate = c.DateTime(nullable: false),
                         EligibilityDate = c.DateTime(nullable: false),
                         ExpirationDate = c.DateTime(nullable: false),
                         EmployeeReportedMonthlyIncome = c.String(nullable: false, maxLength: 128),
                         PHN = c.String(nullable: false, maxLength: 128),
                         EligibilityTermDays = c.String(nullable: false, maxLength: 128),
                         type = c.String(nullable: false, maxLength: 128),
                         onhold = c.Int(nullable: false),
                         CertificationEndDate = c.DateTime(nullable: false),
                         Reason = c.String(nullable: false, maxLength: 128),
                         DateApplicationSubmitted = c.DateTime(nullable: false),
                         BackgroundCheck = c.Int(nullable: false),
                         DateBackground = c.DateTime(nullable: false),
                         paymentRate = c.String(nullable: false, maxLength: 128),
                         befStag = c.Int(nullable: false),
                         temporary = c.Int(nullable: false),
                         SiteNr = c.String(nullable: false, maxLength: 128),
                         plannedunit = c.Int(nullable: false),
                     })
                 .PrimaryKey(t => t.ServiceDbId);

            // Follows the same pattern as the first table: the identity key ServiceDbId plus OEA
            // and SiteNr columns. It adds a required exported boolean, so every row must carry an
            // explicit true or false.
            CreateTable(
                "dbo.PrsSystemDepartments",
                c => new
                {
                    ServiceDbId = c.Int(nullable: false, identity: true),
                    OEA = c.Int(nullable: false),
                    LocationClassFee = c.String(nullable: false, maxLength: 128),
                    Location = c.String(nullable: false, maxLength: 128),
                    STATE = c.String(nullable: false, maxLength: 128),
                    REGION = c.String(nullable: false, maxLength: 128),
                    RecDateTime = c.DateTime(nullable: false),
                    RepDateTime = c.DateTime(nullable: false),
                    UserId = c.String(nullable: false, maxLength: 128),
                    TotalUnits = c.Int(nullable: false),
                    Volume = c.DateTime(nullable: false),
                    VolumeTime = c.String(nullable: false, maxLength: 128),
                    LogSessionId = c.String(nullable: false, maxLength: 128),
                    SiteNr = c.String(nullable: false, maxLength: 128),
                    exported = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.ServiceDbId);

            // Shares most column names and types with the departments table. It has class and fee
            // columns instead of location, state and region ones, and NrUnits and UnitsTime in
            // place of TotalUnits and VolumeTime.
            CreateTable(
                "dbo.PrsSystemUnionClasses",
                c => new
                {
                    ServiceDbId = c.Int(nullable: false, identity: true),
                    OEA = c.Int(nullable: false),
                    ChildClass = c.String(nullable: false, maxLength: 128),
                    Location = c.String(nullable: false, maxLength: 128),
                    ClassFee = c.String(nullable: false, maxLength: 128),
                    ClassCategory = c.String(nullable: false, maxLength: 128),
                    RecDateTime = c.DateTime(nullable: false),
                    RepDateTime = c.DateTime(nullable: false),
                    UserId = c.String(nullable: false, maxLength: 128),
                    NrUnits = c.Int(nullable: false),
                    Volume = c.DateTime(nullable: false),
                    UnitsTime = c.String(nullable: false, maxLength: 128),
                    LogSessionId = c.String(nullable: false, maxLength: 128),
                    SiteNr = c.String(nullable: false, maxLength: 128),
                    exported = c.Boolean(nullable: false),
                })
                .PrimaryKey(t => t.ServiceDbId);
        }
        
        /// <summary>
        /// Reverses Up by dropping all three tables, which discards any rows stored in them.
        /// </summary>
        public override void Down()
        {
            // Drops happen in the reverse of creation order; since no table references another, no
            // constraint forces this order here.
            DropTable("dbo.PrsSystemUnionClasses");
            DropTable("dbo.PrsSystemDepartments");
            DropTable("dbo.PrsSystemCertifiedClasses");
        }
    }
}
