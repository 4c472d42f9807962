/*
 * Defines an Entity Framework 6 code-first migration that creates and removes the dbo.PM11000
 * table. Up builds the table with an integer Id as its primary key, and Down drops it, so running
 * Down after Up returns the schema to where it was before. The migration's Id and stored target
 * model come from the generated half of this partial class, which Entity Framework uses to order
 * and record migrations.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Commitments : DbMigration
    {
        /// <summary>
        /// Columns marked nullable: false reject NULL and the rest accept it. Strings with no
        /// maxLength become unlimited-length columns on SQL Server, while Phase is capped at 128
        /// characters. Each decimal column holds up to 18 digits with 2 after the point, so its
        /// largest value is 9999999999999999.99.
        /// </summary>
        public override void Up()
        {
            // Setting identity: true on Id makes the database assign an increasing value to each
            // inserted row, and PrimaryKey then makes that column the key.
            CreateTable(
                "dbo.PM11000",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Project = c.String(),
                        Description = c.String(),
                        ChangeOrder = c.String(),
                        Commitment = c.String(),
                        Vendor = c.String(),
                        Certified = c.Int(nullable: false),
                        WorkCompleted = c.Short(),
                        ChangeOrderAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CurrentRetainage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PayAppDate = c.DateTime(),
                        CertPayDate = c.DateTime(),
                        CertEndDate = c.DateTime(),
                        DueDate = c.DateTime(),
                        EntryDate = c.DateTime(),
                        PayPeriodEndDate = c.DateTime(),
                        WrittenDate = c.DateTime(),
                        PONo = c.Short(nullable: false),
                        MCO = c.Short(nullable: false),
                        BCO = c.Short(nullable: false),
                        GrossPayments = c.DateTime(),
                        StoreMatlRetainagePrev = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CreditMemo = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SalesTax = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Withheld = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FeePmtCurrent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FeePmtPrevious = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PayableNo = c.String(),
                        PayableKey = c.Int(),
                        VendorKey = c.Int(nullable: false),
                        JobKey = c.Int(nullable: false),
                        PhaseKey = c.Int(nullable: false),
                        CostCodeKey = c.Int(),
                        CommitmentKey = c.Int(nullable: false),
                        PayAppTimestamp = c.DateTime(nullable: false),
                        LastModified = c.DateTime(nullable: false),
                        CostTypeKey = c.Int(),
                        Phase = c.String(maxLength: 128),
                        Approved = c.Boolean(nullable: false),
                        StoredMatlRetTypeCur = c.String(),
                        StoredMatlRetTypePrev = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Undoes Up by removing the whole table.
        /// </summary>
        public override void Down()
        {
            // Dropping the table discards every row in it, and Down does nothing to keep them, so
            // rolling this migration back loses that data.
            DropTable("dbo.PM11000");
        }
    }
}
