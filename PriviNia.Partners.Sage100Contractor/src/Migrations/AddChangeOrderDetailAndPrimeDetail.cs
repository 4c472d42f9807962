/*
 * Entity Framework 6 migration that adds two tables for change order cost codes with identical
 * columns, each tied to dbo.Jobs through a nullable foreign key and an index on it. Up creates
 * both tables. Down undoes them in reverse dependency order: foreign keys first, then indexes,
 * then tables. The other half of this partial class supplies the migration Id and the stored
 * target model.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddChangeOrderDetailAndPrimeDetail : DbMigration
    {
        /// <summary>
        /// ServiceDbId is the clustered identity key that the database assigns, while Id is a
        /// separate, non-identity int that the caller must always supply. Quantity and
        /// Job_ServiceDbId are the only nullable ints, so a row can exist with no job attached.
        /// </summary>
        public override void Up()
        {
            // CostType_PCOItem is the only length-limited string (128); every other string column
            // has no maxLength and so is unbounded.
            CreateTable(
                "dbo.ChangeOrderDetailCostCodes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.Int(nullable: false),
                        Category = c.String(),
                        ContractorID = c.String(),
                        CostCodeNumber = c.String(),
                        IsPOCO = c.Boolean(nullable: false),
                        PCOMarkup = c.String(),
                        PrimeContract = c.String(),
                        ProjectNumber = c.String(),
                        UnitMultiplier = c.Boolean(nullable: false),
                        Quantity = c.Int(),
                        COCostCodeStatus = c.Int(nullable: false),
                        ModifiedOn = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Job_ServiceDbId = c.Int(),
                        CostType_PCOItem = c.String(maxLength: 128),
                        IsRevenue = c.Boolean(nullable: false),
                        CostType_Type1 = c.String(),
                        CostType_Type2 = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: true)
                .ForeignKey("dbo.Jobs", t => t.Job_ServiceDbId)
                .Index(t => t.Job_ServiceDbId);
            
            // Its column list, key, foreign key and index repeat the first table exactly, so the
            // two tables keep the same shape only if both are edited together.
            CreateTable(
                "dbo.ChangeOrderPrimeDetailCostCodes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.Int(nullable: false),
                        Category = c.String(),
                        ContractorID = c.String(),
                        CostCodeNumber = c.String(),
                        IsPOCO = c.Boolean(nullable: false),
                        PCOMarkup = c.String(),
                        PrimeContract = c.String(),
                        ProjectNumber = c.String(),
                        UnitMultiplier = c.Boolean(nullable: false),
                        Quantity = c.Int(),
                        COCostCodeStatus = c.Int(nullable: false),
                        ModifiedOn = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        Job_ServiceDbId = c.Int(),
                        CostType_PCOItem = c.String(maxLength: 128),
                        IsRevenue = c.Boolean(nullable: false),
                        CostType_Type1 = c.String(),
                        CostType_Type2 = c.String(),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: true)
                .ForeignKey("dbo.Jobs", t => t.Job_ServiceDbId)
                .Index(t => t.Job_ServiceDbId);
            
        }
        
        /// <summary>
        /// dbo.Jobs is referenced but never altered, so rolling back removes only what Up added.
        /// </summary>
        public override void Down()
        {
            // The foreign keys are dropped before the indexes and tables they depend on, in the
            // reverse of the order Up created them.
            DropForeignKey("dbo.ChangeOrderPrimeDetailCostCodes", "Job_ServiceDbId", "dbo.Jobs");
            DropForeignKey("dbo.ChangeOrderDetailCostCodes", "Job_ServiceDbId", "dbo.Jobs");
            DropIndex("dbo.ChangeOrderPrimeDetailCostCodes", new[] { "Job_ServiceDbId" });
            DropIndex("dbo.ChangeOrderDetailCostCodes", new[] { "Job_ServiceDbId" });
            DropTable("dbo.ChangeOrderPrimeDetailCostCodes");
            DropTable("dbo.ChangeOrderDetailCostCodes");
        }
    }
}
