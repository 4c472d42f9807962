/*
 * Alters the JcmMasterCommitmentTms table through Entity Framework 6 code-first migrations. Up
 * relaxes thirty-seven integer flag columns from NOT NULL to nullable and changes the two stamp
 * columns from text to a date type and a time type. Down puts back the non-nullable integers and
 * the text stamps, working in the reverse order. The migration runner calls Up when moving the
 * database forward past this migration and Down when rolling back below it. The migration copies
 * and transforms no data itself, so the database's own column conversion carries existing values
 * across.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CommitmentsAllNullable : DbMigration
    {
        /// <summary>
        /// Each AlterColumn call issues one ALTER COLUMN statement, and the calls run in the order
        /// written. An Int() builder with no nullable argument produces a nullable int column,
        /// which is what lets rows leave these flags empty.
        /// </summary>
        public override void Up()
        {
            // Existing values in this and the following integer columns are kept as they are,
            // because only the null constraint is dropped and the int type itself does not change.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Unit_Price_Commitment", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Release_to_Accounting", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Committed_to_JC", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "On_Hold", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Closed", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Printed", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Workers_Comp_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Workers_Comp_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Workers_Comp_Override", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Automobile_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Automobile_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Automobile_Override", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Gen_Liability_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Gen_Liability_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Gen_Liability_Override", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Umbrella_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Umbrella_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Umbrella_Override", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_1_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_1_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_1_Override", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_2_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_2_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_2_Override", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Vendor_Verbal_Apprvl_Rec", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Contract_Issued", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Signed_Contract_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Ins_Certificate_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_1", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_2", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_3", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_4", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Performance_Bond_Req", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Performance_Bond_Rec", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Payment_Bond_Required", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Payment_Bond_Received", c => c.Int());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Master_Compliance_Approvl", c => c.Int());
            // The change from the text column relies on the database casting every stored string
            // to a date. A single row holding text that cannot be read as a date makes this
            // statement fail, and the migration stops at this point.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Date_Stamp", c => c.DateTime());
            // Precision 7 gives a time(7) column, which stores fractions of a second down to 100
            // nanoseconds. Existing strings face the same conversion risk as Date_Stamp above.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Time_Stamp", c => c.Time(precision: 7));
        }
        
        /// <summary>
        /// Undoes Up step by step in reverse order, so Time_Stamp and Date_Stamp are reverted first
        /// and Unit_Price_Commitment is reverted last.
        /// </summary>
        public override void Down()
        {
            // String() with no length produces an unbounded Unicode text column, and the database
            // converts the stored times and dates back into text as it narrows nothing here.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Time_Stamp", c => c.String());
            AlterColumn("dbo.JcmMasterCommitmentTms", "Date_Stamp", c => c.String());
            // Setting nullable: false fails if any row now holds NULL in this column, which Up
            // allowed, so those rows must be given values before rolling back. The same holds for
            // every integer column below.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Master_Compliance_Approvl", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Payment_Bond_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Payment_Bond_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Performance_Bond_Rec", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Performance_Bond_Req", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_4", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_3", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_2", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Misc_Checklst_1", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Ins_Certificate_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Signed_Contract_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Contract_Issued", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Vendor_Verbal_Apprvl_Rec", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_2_Override", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_2_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_2_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_1_Override", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_1_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Custom_1_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Umbrella_Override", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Umbrella_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Umbrella_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Gen_Liability_Override", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Gen_Liability_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Gen_Liability_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Automobile_Override", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Automobile_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Automobile_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Workers_Comp_Override", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Workers_Comp_Received", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Workers_Comp_Required", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Printed", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Closed", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "On_Hold", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Committed_to_JC", c => c.Int(nullable: false));
            AlterColumn("dbo.JcmMasterCommitmentTms", "Release_to_Accounting", c => c.Int(nullable: false));
            // This is the last step of the rollback. Once it succeeds, every column listed in Up
            // has the type and null rule it had before Up ran.
            AlterColumn("dbo.JcmMasterCommitmentTms", "Unit_Price_Commitment", c => c.Int(nullable: false));
        }
    }
}
