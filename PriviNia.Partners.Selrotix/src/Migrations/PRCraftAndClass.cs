/*
 * Defines an Entity Framework 6 code-first migration that adds the tables dbo.PrClasses and
 * dbo.PrCrafts and can remove them again. Up builds each table with an identity integer key and a
 * unique composite index over OrganizationId and ServiceDbId. Down undoes those steps in reverse
 * order. The designer partial of the same class supplies the migration Id and the target model,
 * read from the embedded resources, which EF uses to track whether this step has been applied.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class PRCraftAndClass : DbMigration
    {
        /// <summary>
        /// Runs when the database is migrated forward to this step. Each CreateTable call declares
        /// the columns, then chains the primary key and the index onto the same table.
        /// </summary>
        public override void Up()
        {
            // StdUnits and the rate columns are decimal(16,5), which holds 11 digits before the
            // point and 5 after, so a value such as 12345678901.12345 fits. JobCost, OvtRate5 and
            // OvtRate6 use their own precisions. ServiceDbId and OrganizationId are capped at 128
            // characters, unlike the other strings, so that they can serve as index keys.
            CreateTable(
                "dbo.PrClasses",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(maxLength: 128),
                        OrganizationId = c.String(maxLength: 128),
                        CmpyId = c.String(),
                        Category = c.String(),
                        Class = c.String(),
                        Description = c.String(),
                        StdUnits = c.Decimal(nullable: false, precision: 16, scale: 5),
                        TmRate1 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        TmRate2 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        TmRate3 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        TmRate4 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        TmRate5 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        TmRate6 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        SortName = c.String(),
                        CmdCode = c.String(),
                        ExpGLTransType = c.String(),
                        JobCost = c.Decimal(nullable: false, precision: 12, scale: 2),
                        MsgQueue = c.String(),
                        OvtRate1 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        OvtRate2 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        OvtRate3 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        OvtRate4 = c.Decimal(nullable: false, precision: 16, scale: 5),
                        OvtRate5 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OvtRate6 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UniqueAttchmntID = c.Guid(nullable: false),
                        CreatedBy = c.String(),
                        CreatedOn = c.DateTime(nullable: false),
                        UpdatedBy = c.String(),
                        UpdatedOn = c.DateTime(nullable: false),
                        RecordStatus = c.Int(nullable: false),
                        SourceLnId = c.Long(),
                        IsDeleted = c.Boolean(nullable: false),
                        Seq = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, name: "AK_OrganizationId_PrimaryKey");
            
            // Uses the same key and index layout as PrClasses. In SQL Server, index names only
            // need to be unique within one table, so both tables can reuse the name
            // AK_OrganizationId_PrimaryKey. MinTime, Increment and BurUnitRateWrittenBack are
            // required integers.
            CreateTable(
                "dbo.PrCrafts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.String(maxLength: 128),
                        OrganizationId = c.String(maxLength: 128),
                        CmpyId = c.String(),
                        Craft = c.String(),
                        Class = c.String(),
                        Description = c.String(),
                        Category = c.String(),
                        RoundMethod = c.String(),
                        BurUnitCostRate = c.Decimal(nullable: false, precision: 10, scale: 2),
                        SortName = c.String(),
                        JobCost = c.String(),
                        BurUnitCostMethod = c.Decimal(nullable: false, precision: 12, scale: 2),
                        MinTime = c.Int(nullable: false),
                        Increment = c.Int(nullable: false),
                        UpdatedOn = c.DateTime(nullable: false),
                        CreatedOn = c.DateTime(nullable: false),
                        BurUnitRateWrittenBack = c.Int(nullable: false),
                        UniqueAttchmntID = c.Int(nullable: false),
                        CreatedBy = c.String(),
                        UpdatedBy = c.String(),
                        RecordStatus = c.Int(nullable: false),
                        SourceLnId = c.Long(),
                        IsDeleted = c.Boolean(nullable: false),
                        Seq = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, name: "AK_OrganizationId_PrimaryKey");
            
        }
        
        /// <summary>
        /// Runs when the database is migrated back past this step. It reverses Up by removing the
        /// indexes first and the tables after them.
        /// </summary>
        public override void Down()
        {
            // The index is located by its table and name together, since both tables carry an
            // index with the same name.
            DropIndex("dbo.PrCrafts", "AK_OrganizationId_PrimaryKey");
            DropIndex("dbo.PrClasses", "AK_OrganizationId_PrimaryKey");
            // The tables are dropped only after their indexes are gone. Neither table references
            // the other, so the order of the two drops does not matter.
            DropTable("dbo.PrCrafts");
            DropTable("dbo.PrClasses");
        }
    }
}
