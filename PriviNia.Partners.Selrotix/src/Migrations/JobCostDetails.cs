/*
 * Defines a schema migration that adds two cost tables to the database and removes them again. Up
 * builds dbo.JobCosts and dbo.JobCostDetails with their columns, primary keys, foreign keys and
 * indexes. Down drops those same constraints, indexes and tables in reverse. The designer half of
 * the partial class supplies the migration id and the stored model target that Entity Framework
 * uses to order and compare migrations. Both tables reference dbo.Jobs and dbo.Vendors, so those
 * tables must already exist when Up runs.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class JobCostDetails : DbMigration
    {
        /// <summary>
        /// In both tables ServiceDbId is a required primary key without identity, so each insert
        /// must supply it, while OrganizationId is marked identity and is generated by the
        /// database. Decimal columns use precision 18 and scale 2: an amount like 1250.75 fits, but
        /// a value with three decimal places such as 0.125 cannot be held exactly. Every DateTime,
        /// number and boolean column is non-nullable, so rows need explicit values for them.
        /// </summary>
        public override void Up()
        {
            // Two unique indexes guard this table: one over OrganizationId and ServiceDbId, and
            // IX_VPRecordConstraint, which rejects a second row with the same OrganizationId,
            // Company, JobCode, VendorCode and APRef combination. JobSdbId and VendorSdbId each
            // get a plain index alongside their foreign keys to Jobs and Vendors.
            CreateTable(
                "dbo.JobCosts",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.Int(nullable: false),
                        Company = c.String(maxLength: 50),
                        JobCode = c.String(maxLength: 50),
                        VendorCode = c.String(maxLength: 50),
                        APRef = c.String(maxLength: 50),
                        Description = c.String(),
                        DateApproved = c.DateTime(nullable: false),
                        ApprovedBy = c.String(maxLength: 50),
                        CostTypePieceLess = c.String(),
                        RequestedLineItems = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RequestedAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AccuredItems = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AccuredAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        JobSdbId = c.Int(nullable: false),
                        VendorSdbId = c.Int(nullable: false),
                        CreatedOn = c.DateTime(nullable: false),
                        UpdatedOn = c.DateTime(nullable: false),
                        JobReference = c.String(maxLength: 50),
                        PONumberString = c.String(maxLength: 50),
                        PONumberPieceLess = c.Int(nullable: false),
                        IsAccountant = c.Boolean(nullable: false),
                        TransactionMemo = c.String(),
                        EmployeeID = c.String(maxLength: 50),
                        EmployeeName = c.String(maxLength: 50),
                        DateApplied = c.DateTime(nullable: false),
                        LatePosting = c.Int(nullable: false),
                        IsReimbursable = c.Boolean(nullable: false),
                        APAccount = c.String(maxLength: 50),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId)
                .ForeignKey("dbo.Vendors", t => t.VendorSdbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => new { t.OrganizationId, t.Company, t.JobCode, t.VendorCode, t.APRef }, unique: true, name: "IX_VPRecordConstraint")
                .Index(t => t.JobSdbId)
                .Index(t => t.VendorSdbId);
            
            // JobCostDetails has no foreign key to JobCosts; it links to CostTypes, Jobs,
            // JobPhases and Vendors instead, each through its own indexed column. Unlike in
            // JobCosts, APRef and CostTypePieceLess are int columns here, so comparing them with
            // the string columns of the same names in JobCosts needs a conversion. The index name
            // AK_OrganizationId_PrimaryKey is reused from the first table, and Down drops each
            // copy by table and name.
            CreateTable(
                "dbo.JobCostDetails",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false, identity: true),
                        ServiceDbId = c.Int(nullable: false),
                        Item = c.String(maxLength: 50),
                        Description = c.String(),
                        JobCode = c.String(maxLength: 50),
                        Phase = c.String(maxLength: 50),
                        VendorCode = c.String(maxLength: 50),
                        Quantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FixedRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PercentComplete = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CreatedOn = c.DateTime(nullable: false),
                        DateApproved = c.DateTime(nullable: false),
                        CostTypeSdbId = c.Int(nullable: false),
                        JobSdbId = c.Int(nullable: false),
                        JobPhaseSdbId = c.Int(nullable: false),
                        VendorSdbId = c.Int(nullable: false),
                        CostTypePieceLess = c.Int(nullable: false),
                        PO = c.String(maxLength: 50),
                        SL = c.String(maxLength: 50),
                        APVendor = c.String(maxLength: 50),
                        APRef = c.Int(nullable: false),
                        InvoiceItem = c.Int(nullable: false),
                        PayItem = c.Int(nullable: false),
                        ApproximateDate = c.DateTime(nullable: false),
                        DebitTransactionDate = c.DateTime(nullable: false),
                        LateFlag = c.Boolean(nullable: false),
                        ExtendedAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AvgCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalUnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OldExtendedAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PhaseUnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        APRecordType = c.Int(nullable: false),
                        SubPaid = c.Int(nullable: false),
                        ReversalStatus = c.Int(nullable: false),
                        SubInvoice = c.String(maxLength: 50),
                        Supplier = c.Int(nullable: false),
                        SupplierGroup = c.String(maxLength: 50),
                        SupplierAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AuditYN = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.CostTypes", t => t.CostTypeSdbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId)
                .ForeignKey("dbo.JobPhases", t => t.JobPhaseSdbId)
                .ForeignKey("dbo.Vendors", t => t.VendorSdbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => t.CostTypeSdbId)
                .Index(t => t.JobSdbId)
                .Index(t => t.JobPhaseSdbId)
                .Index(t => t.VendorSdbId);
            
        }
        
        /// <summary>
        /// Down undoes Up in three stages: it removes the six foreign keys first, then the indexes
        /// Up created, and only then the two tables. The single-column indexes are identified by
        /// their column arrays, while the composite ones are dropped by the names given in Up, so
        /// renaming an index in Up requires the matching change here.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.JobCostDetails", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.JobCostDetails", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.JobCostDetails", "JobSdbId", "dbo.Jobs");
            DropForeignKey("dbo.JobCostDetails", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.JobCosts", "VendorSdbId", "dbo.Vendors");
            DropForeignKey("dbo.JobCosts", "JobSdbId", "dbo.Jobs");
            DropIndex("dbo.JobCostDetails", new[] { "VendorSdbId" });
            DropIndex("dbo.JobCostDetails", new[] { "CostTypeSdbId" });
            DropIndex("dbo.JobCostDetails", new[] { "JobSdbId" });
            DropIndex("dbo.JobCostDetails", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.JobCostDetails", "AK_OrganizationId_PrimaryKey");
            DropIndex("dbo.JobCosts", new[] { "JobSdbId" });
            DropIndex("dbo.JobCosts", new[] { "VendorSdbId" });
            DropIndex("dbo.JobCosts", "IX_VPRecordConstraint");
            DropIndex("dbo.JobCosts", "AK_OrganizationId_PrimaryKey");
            // Neither table references the other, so the order of these two drops does not depend
            // on a constraint between them.
            DropTable("dbo.JobCostDetails");
            DropTable("dbo.JobCosts");
        }
    }
}
