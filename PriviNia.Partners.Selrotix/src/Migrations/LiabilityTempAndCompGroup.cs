/*
 * Entity Framework 6 code-first migration that creates the ComplianceGroups and LiabilityTemplates
 * tables in Up and removes them in Down. Each table has a required string primary key,
 * ServiceDbId, alongside an identity integer OrganizationId. A unique clustered index named
 * AK_OrganizationId_PrimaryKey covers both columns. The generated partial half of the class
 * supplies the migration Id and reads the target model from the class's resources.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class LiabilityTempAndCompGroup : DbMigration
    {
        public override void Up()
        {
            // Strings declared without arguments become nullable, unbounded columns; only
            // ServiceDbId is capped at 128 characters, so it can serve in the key and index. Int,
            // DateTime and Long columns without nullable: false, such as MinPerson or
            // ModifiedDate, accept nulls.
            CreateTable(
                "dbo.ComplianceGroups",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(nullable: false, maxLength: 128),
                        IdValue = c.String(),
                        LMIdValue = c.String(),
                        Description = c.String(),
                        UnitType = c.Int(nullable: false),
                        EffectiveDate = c.DateTime(nullable: false),
                        ExpirationDate = c.DateTime(nullable: false),
                        MinPerson = c.Int(),
                        MaxPerson = c.Int(),
                        Active = c.Boolean(nullable: false),
                        UserDefinedColumnData = c.String(),
                        UDColumnsHashTotal = c.String(),
                        ModifiedDate = c.DateTime(),
                        PatchCoherenceRating = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                        RecordHashTotal = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, name: "AK_OrganizationId_PrimaryKey", unique: true, clustered: true);
            
            // Follows the same key, index and trailing column pattern as ComplianceGroups.
            // StateOrganizationId, HomeOfficeId and OrganizationStatus are additionally required
            // integers, while LiabilityInsuranceId, CompanyNumber and TemplateType may be null.
            CreateTable(
                "dbo.LiabilityTemplates",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false, identity: true),
                        StateOrganizationId = c.Int(nullable: false),
                        ServiceDbId = c.String(nullable: false, maxLength: 128),
                        LiabilityInsuranceId = c.Int(),
                        IdValue = c.String(),
                        CompanyNumber = c.Int(),
                        LMIdValue = c.String(),
                        Description = c.String(),
                        OrganizationStatus = c.Int(nullable: false),
                        HomeOfficeId = c.Int(nullable: false),
                        EffectiveDate = c.DateTime(nullable: false),
                        ExpirationDate = c.DateTime(nullable: false),
                        WCExperienceModifier = c.Int(),
                        TemplateType = c.Int(),
                        SubjectToWC = c.Boolean(nullable: false),
                        UserDefinedColumnData = c.String(),
                        UDColumnsHashTotal = c.String(),
                        ModifiedDate = c.DateTime(),
                        PatchCoherenceRating = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                        RecordHashTotal = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, name: "AK_OrganizationId_PrimaryKey", unique: true, clustered: true);
            
        }
        
        /// <summary>
        /// Undoes Up by naming the exact tables and index it created, so it must be kept in step
        /// with any change to Up.
        /// </summary>
        public override void Down()
        {
            // Both tables use the same index name, which SQL Server allows because index names
            // only need to be unique within one table; each DropIndex call therefore names its
            // table.
            DropIndex("dbo.LiabilityTemplates", "AK_OrganizationId_PrimaryKey");
            DropIndex("dbo.ComplianceGroups", "AK_OrganizationId_PrimaryKey");
            // Tables are dropped in the reverse of their creation order, after their indexes.
            DropTable("dbo.LiabilityTemplates");
            DropTable("dbo.ComplianceGroups");
        }
    }
}
