/*
 * Replaces the invoice distribution table with a customer master table, and can roll that change
 * back. The class is the schema half of a partial pair: the designer half supplies the migration
 * Id and the resource-stored model snapshot that Entity Framework compares against. Up and Down
 * are exact mirrors, so applying Up then Down leaves the same two table names as before. Neither
 * direction copies rows between tables, so both directions discard the data in the table they
 * drop.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ReAddCustomers : DbMigration
    {
        /// <summary>
        /// Runs when the database is moved forward past this migration. It builds the new table
        /// first and removes the old one last, but the two tables share no foreign key, so the
        /// order has no effect on constraints.
        /// </summary>
        public override void Up()
        {
            // Each anonymous-type property becomes one column named after the property.
            // ServiceDbId is an identity column, so the database numbers rows itself, by default
            // starting at 1 and stepping by 1. String columns without maxLength map to unbounded
            // text on SQL Server, while RECORDNO is capped at 128 characters. Every Int, Double,
            // DateTime and Boolean column is non-nullable, so each insert must supply a value for
            // all of them. The last eight columns hold the creation, modification and
            // sync-tracking fields.
            CreateTable(
                "dbo.ArmMasterCustomerTms",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        RECORDNO = c.String(maxLength: 128),
                        DATECREATED = c.String(),
                        CUSTOMERID = c.String(),
                        NAME = c.String(),
                        ENTITY = c.String(),
                        TERRITORYID = c.String(),
                        SALESPERSONID = c.String(),
                        ALTNAME = c.String(),
                        TAXGRPMEM = c.String(),
                        TAXEXEMPTION1 = c.String(),
                        TAXEXEMPTION2 = c.String(),
                        TAXEXEMPTION3 = c.String(),
                        TAXEXEMPTION4 = c.String(),
                        TAXEXEMPTION5 = c.String(),
                        TAXEXEMPTION6 = c.String(),
                        TAXEXEMPTION7 = c.String(),
                        TAXEXEMPTION8 = c.String(),
                        TAXEXEMPTION9 = c.String(),
                        TAXEXEMPTION10 = c.String(),
                        TAXID = c.String(),
                        FEDID = c.String(),
                        TAXSCHED = c.String(),
                        CRREVAUTO = c.String(),
                        SENDSTATE = c.String(),
                        CONSIGN = c.String(),
                        AUTORECBATCH = c.String(),
                        ARACCT = c.String(),
                        PAYMETH = c.String(),
                        TERMSDATE = c.String(),
                        TERMSDUE = c.String(),
                        TERMSDISC = c.String(),
                        TERMSDISCDAYOFMONTH = c.Int(nullable: false),
                        TERMSDUEDAYOFMONTH = c.Int(nullable: false),
                        TERMSASOF = c.String(),
                        TERMSPCTDUE = c.Double(nullable: false),
                        PREVCUSTNO = c.String(),
                        ARSTATUS = c.String(),
                        BILLCOPIES = c.Double(nullable: false),
                        NOAGING = c.String(),
                        ARHISTORY = c.String(),
                        NEXTSTMTDATE = c.DateTime(nullable: false),
                        FREQ = c.String(),
                        LASTSTMTDATE = c.DateTime(nullable: false),
                        LASTBILLDATE = c.DateTime(nullable: false),
                        LASTPAYDATE = c.DateTime(nullable: false),
                        LASTSALEDATE = c.DateTime(nullable: false),
                        LASTAGEDATE = c.DateTime(nullable: false),
                        CURRBAL = c.Double(nullable: false),
                        CURRDUE = c.Double(nullable: false),
                        SALESTD = c.Double(nullable: false),
                        SALESCM = c.Double(nullable: false),
                        SALESBILLEDTD = c.Double(nullable: false),
                        SALESBILLEDMTD = c.Double(nullable: false),
                        SALESBILLEDPP = c.Double(nullable: false),
                        FINCHG = c.Double(nullable: false),
                        FINCHGBAL = c.Double(nullable: false),
                        STATUS = c.String(),
                        LIMITTYPE = c.String(),
                        LIMITAMT = c.Double(nullable: false),
                        LIMITDAYS = c.Int(nullable: false),
                        LIMITDATE = c.DateTime(nullable: false),
                        ONHOLD = c.String(),
                        PRIORITYCODE = c.String(),
                        PRIORITYDATE = c.DateTime(nullable: false),
                        CREDHOLDTYPE = c.String(),
                        CREDHOLDDATE = c.DateTime(nullable: false),
                        CREDHOLDAMT = c.Double(nullable: false),
                        BILLNAME = c.String(),
                        CONTACT1 = c.String(),
                        SALUTATION = c.String(),
                        POREQD = c.String(),
                        VATREG = c.String(),
                        LASTREVIEWDATE = c.DateTime(nullable: false),
                        LASTREVIEWAMT = c.Double(nullable: false),
                        REVIEWREQDATE = c.DateTime(nullable: false),
                        REVIEWREQTYPE = c.String(),
                        REVIEWREQAMT = c.Double(nullable: false),
                        EMAIL = c.String(),
                        EMAILBILL = c.String(),
                        EMAILSTMT = c.String(),
                        EMAILAPP = c.String(),
                        EMAILADH = c.String(),
                        EMAILTAXINV = c.String(),
                        EMAILPACK = c.String(),
                        EMAIL1 = c.String(),
                        EMAIL1TYPE = c.String(),
                        EMAIL2 = c.String(),
                        EMAIL2TYPE = c.String(),
                        EMAIL3 = c.String(),
                        EMAIL3TYPE = c.String(),
                        EMAIL4 = c.String(),
                        EMAIL4TYPE = c.String(),
                        CODE1099 = c.String(),
                        WHTCODE = c.String(),
                        DATECREATE = c.DateTime(nullable: false),
                        TIMECREATE = c.DateTime(nullable: false),
                        USERCREATE = c.String(),
                        DATEMODIFY = c.DateTime(nullable: false),
                        TIMEMODIFY = c.DateTime(nullable: false),
                        USERMODIFY = c.String(),
                        CreatedOn = c.DateTime(nullable: false),
                        CreatedBy = c.String(),
                        LastModifiedOn = c.DateTime(nullable: false),
                        LastModifiedBy = c.String(),
                        SyncSession = c.String(),
                        SyncTick = c.DateTime(nullable: false),
                        SyncOn = c.DateTime(nullable: false),
                        IsSynced = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);

            // Removes the old table along with any rows it still holds. Down can rebuild the
            // table's columns but not its data.
            DropTable("dbo.ApInvoiceDistributions");
        }
        
        /// <summary>
        /// Runs when the database is rolled back to before this migration. It undoes Up in reverse
        /// order, recreating the dropped table and then removing the customer table.
        /// </summary>
        public override void Down()
        {
            // Must list the same columns the table had before Up dropped it, or a later migration
            // or the model snapshot of the earlier state would disagree with the real schema. The
            // amount and line-number columns are stored as strings here, unlike the numeric
            // columns in the customer table. Both RECORDNO and ACCOUNTLABEL are capped at 128
            // characters. The table comes back empty.
            CreateTable(
                "dbo.ApInvoiceDistributions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        RECORDNO = c.String(maxLength: 128),
                        DATECREATED = c.String(),
                        TRX_AMOUNT = c.String(),
                        BASE_AMOUNT = c.String(),
                        AMOUNT = c.String(),
                        ACCOUNTLABEL = c.String(maxLength: 128),
                        LINE_NO = c.String(),
                        MEMO = c.String(),
                        OFFSETGLACCOUNTNO = c.String(),
                        LOCATIONID = c.String(),
                        DEPARTMENTID = c.String(),
                        GLDIM_WHTCONTRACT = c.String(),
                        CrOrDr = c.String(),
                        UNPOSTEDAMOUNT = c.String(),
                        CreatedOn = c.DateTime(nullable: false),
                        CreatedBy = c.String(),
                        LastModifiedOn = c.DateTime(nullable: false),
                        LastModifiedBy = c.String(),
                        SyncSession = c.String(),
                        SyncTick = c.DateTime(nullable: false),
                        SyncOn = c.DateTime(nullable: false),
                        IsSynced = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Drops the customer table created in Up, and with it every customer row synced since
            // the migration was applied. Rolling forward again creates the table empty.
            DropTable("dbo.ArmMasterCustomerTms");
        }
    }
}
