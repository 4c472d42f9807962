/*
 * Adds a set of payroll employee columns to the dbo.PrEmployees table and removes them again, as
 * one Entity Framework 6 code-first migration. The migrations runner calls Up when moving the
 * database forward past this migration and Down when rolling back below it. The partial class is
 * joined with generated metadata that supplies the migration's identity and model snapshot. Up and
 * Down touch the same 48 columns, so any column added to one must be mirrored in the other, or a
 * rollback will leave the table changed.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddFieldsToPrEmployee : DbMigration
    {
        /// <summary>
        /// Adds every column to the existing table in one pass; each call only records an
        /// operation, and the runner turns the recorded list into SQL and applies it after this
        /// method returns.
        /// </summary>
        public override void Up()
        {
            // String() with no options gives a nullable, unbounded Unicode column (nvarchar(max)
            // on SQL Server), so existing rows simply get null here and in the other plain String
            // columns.
            AddColumn("dbo.PrEmployees", "LocalCode", c => c.String());
            // Non-nullable numeric columns with no default, such as this one, still need a value
            // for rows already in the table; on SQL Server, EF6 adds a default of the type's zero
            // value (0 or 0.00) so the ALTER succeeds.
            AddColumn("dbo.PrEmployees", "OTSched", c => c.Int(nullable: false));
            AddColumn("dbo.PrEmployees", "OccupCat", c => c.String());
            AddColumn("dbo.PrEmployees", "WOLocalCode", c => c.String());
            AddColumn("dbo.PrEmployees", "GLCo", c => c.Int(nullable: false));
            AddColumn("dbo.PrEmployees", "SSN", c => c.String());
            AddColumn("dbo.PrEmployees", "Race", c => c.String());
            AddColumn("dbo.PrEmployees", "SortName", c => c.String());
            // Precision 18, scale 2 stores at most 16 digits before the point and two after, so an
            // hourly rate such as 12.345 cannot be kept exactly and is stored with only two
            // decimal places.
            AddColumn("dbo.PrEmployees", "HrlyRate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PrEmployees", "InsCode", c => c.String());
            AddColumn("dbo.PrEmployees", "JCFixedRate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PrEmployees", "EMFixedRate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PrEmployees", "RoutingId", c => c.String());
            // The one-character flag columns are non-Unicode (varchar(1)) and non-nullable with an
            // explicit default, so every existing row gets that letter, here A, rather than an
            // empty value; a value longer than one character is rejected by the database.
            AddColumn("dbo.PrEmployees", "CatStatus", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "A"));
            AddColumn("dbo.PrEmployees", "BankAcct", c => c.String());
            AddColumn("dbo.PrEmployees", "Shift", c => c.Int(nullable: false));
            AddColumn("dbo.PrEmployees", "DirDeposit", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            // Six-character non-Unicode column whose default 000000 fills existing rows; the
            // default has exactly six characters, matching maxLength, so it fits the column.
            AddColumn("dbo.PrEmployees", "CAProgramAccount", c => c.String(nullable: false, maxLength: 6, unicode: false, defaultValue: "000000"));
            AddColumn("dbo.PrEmployees", "AcctType", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "C"));
            AddColumn("dbo.PrEmployees", "SeperationReason", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "Z"));
            AddColumn("dbo.PrEmployees", "UnempState", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "YTDSUI", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PrEmployees", "InsState", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "DefaultPaySeq", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "F"));
            AddColumn("dbo.PrEmployees", "CPPQPPExempt", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "CSAllocMethod", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "D"));
            AddColumn("dbo.PrEmployees", "PPIPExempt", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "EIExempt", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "NonResAlienYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "UpdatePRAEYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "UseUnempState", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "ArrearsActiveYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "SMFixedRate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PrEmployees", "WeeklyHours", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.PrEmployees", "AlwaysCalcQPIP", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "PrintInFrench", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "UseState", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "UseIns", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "OTOpt", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "B"));
            AddColumn("dbo.PrEmployees", "PensionYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "PostToAll", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "CertYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "AuditYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "ETPPostedYN", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "ExemptHealthContribution", c => c.String(nullable: false, maxLength: 1, unicode: false, defaultValue: "N"));
            AddColumn("dbo.PrEmployees", "EarnCode", c => c.Int(nullable: false));
            // Boolean maps to a bit column on SQL Server; existing rows receive false under the
            // same zero-value rule as the non-nullable numeric columns above.
            AddColumn("dbo.PrEmployees", "ProcessYN", c => c.Boolean(nullable: false));
            AddColumn("dbo.PrEmployees", "ProcessDescription", c => c.String());
        }
        
        /// <summary>
        /// Undoes Up by dropping each of the same columns, in the reverse of the order Up added
        /// them; any values stored in these columns since the migration ran are lost and cannot be
        /// restored by running Up again, which brings back only defaults and nulls.
        /// </summary>
        public override void Down()
        {
            DropColumn("dbo.PrEmployees", "ProcessDescription");
            DropColumn("dbo.PrEmployees", "ProcessYN");
            DropColumn("dbo.PrEmployees", "EarnCode");
            DropColumn("dbo.PrEmployees", "ExemptHealthContribution");
            DropColumn("dbo.PrEmployees", "ETPPostedYN");
            DropColumn("dbo.PrEmployees", "AuditYN");
            DropColumn("dbo.PrEmployees", "CertYN");
            DropColumn("dbo.PrEmployees", "PostToAll");
            DropColumn("dbo.PrEmployees", "PensionYN");
            DropColumn("dbo.PrEmployees", "OTOpt");
            DropColumn("dbo.PrEmployees", "UseIns");
            DropColumn("dbo.PrEmployees", "UseState");
            DropColumn("dbo.PrEmployees", "PrintInFrench");
            DropColumn("dbo.PrEmployees", "AlwaysCalcQPIP");
            DropColumn("dbo.PrEmployees", "WeeklyHours");
            DropColumn("dbo.PrEmployees", "SMFixedRate");
            DropColumn("dbo.PrEmployees", "ArrearsActiveYN");
            DropColumn("dbo.PrEmployees", "UseUnempState");
            DropColumn("dbo.PrEmployees", "UpdatePRAEYN");
            DropColumn("dbo.PrEmployees", "NonResAlienYN");
            DropColumn("dbo.PrEmployees", "EIExempt");
            DropColumn("dbo.PrEmployees", "PPIPExempt");
            DropColumn("dbo.PrEmployees", "CSAllocMethod");
            DropColumn("dbo.PrEmployees", "CPPQPPExempt");
            DropColumn("dbo.PrEmployees", "DefaultPaySeq");
            DropColumn("dbo.PrEmployees", "InsState");
            DropColumn("dbo.PrEmployees", "YTDSUI");
            DropColumn("dbo.PrEmployees", "UnempState");
            DropColumn("dbo.PrEmployees", "SeperationReason");
            DropColumn("dbo.PrEmployees", "AcctType");
            DropColumn("dbo.PrEmployees", "CAProgramAccount");
            DropColumn("dbo.PrEmployees", "DirDeposit");
            DropColumn("dbo.PrEmployees", "Shift");
            DropColumn("dbo.PrEmployees", "BankAcct");
            DropColumn("dbo.PrEmployees", "CatStatus");
            DropColumn("dbo.PrEmployees", "RoutingId");
            DropColumn("dbo.PrEmployees", "EMFixedRate");
            DropColumn("dbo.PrEmployees", "JCFixedRate");
            DropColumn("dbo.PrEmployees", "InsCode");
            DropColumn("dbo.PrEmployees", "HrlyRate");
            DropColumn("dbo.PrEmployees", "SortName");
            DropColumn("dbo.PrEmployees", "Race");
            DropColumn("dbo.PrEmployees", "SSN");
            DropColumn("dbo.PrEmployees", "GLCo");
            DropColumn("dbo.PrEmployees", "WOLocalCode");
            DropColumn("dbo.PrEmployees", "OccupCat");
            DropColumn("dbo.PrEmployees", "OTSched");
            // LocalCode was the first column Up added, so it is dropped last; keeping both lists
            // in step column for column is what lets Up and Down be run in either direction
            // repeatedly.
            DropColumn("dbo.PrEmployees", "LocalCode");
        }
    }
}
