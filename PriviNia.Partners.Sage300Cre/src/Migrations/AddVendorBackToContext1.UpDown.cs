/*
 * Entity Framework 6 code-first migration that creates and drops the table dbo.Sage300_VENDOR_MST,
 * which holds one vendor record per row. It is the second half of a partial class whose other half
 * implements IMigrationMetadata: it supplies the Id that EF sorts migrations by and records in its
 * migration history, and a Target model snapshot read from the "Target" resource. EF compares that
 * snapshot with the current model when building the next migration. Up adds the table with an
 * identity primary key, and Down removes it again, so the two must stay mirror images of each
 * other. Neither method runs on its own: the migrator calls them when the database is moved
 * forward past this Id or back before it.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddVendorBackToContext1 : DbMigration
    {
        /// <summary>
        /// EF calls Up when the database is migrated forward to or past this migration. The calls
        /// here only queue schema operations, which the provider then turns into SQL. Each property
        /// of the anonymous type below becomes a column with the same name, in the listed order.
        /// Builder calls without nullable: false give nullable columns, so c.Int() gives a nullable
        /// int and c.Int(nullable: false) gives a NOT NULL int. On SQL Server, c.String() with no
        /// maxLength maps to nvarchar(max), RESERVED is capped at 128 characters, c.Byte maps to
        /// tinyint, c.Boolean to bit and c.Time(precision: 7) to time(7).
        /// </summary>
        public override void Up()
        {
            // The table name carries its schema, so the table is always created under dbo rather
            // than the connection's default schema. SY_REPKEY is an identity column and is also
            // the primary key declared at the end of the chain. The database assigns its value, so
            // an insert that leaves it out gets the next number; with the usual seed and step, the
            // first three rows get 1, 2 and 3. None of the columns is given a defaultValue. Every
            // NOT NULL column, such as SY_TOTALCALLS, VE_FLAG, VE_DATE02 and VE_DATE03, therefore
            // needs an explicit value on insert, or the insert fails. The anonymous type's
            // property names are referenced by the PrimaryKey lambda, so renaming SY_REPKEY here
            // means changing that lambda too.
            CreateTable(
                "dbo.Sage300_VENDOR_MST",
                c => new
                    {
                        SY_REPKEY = c.Int(nullable: false, identity: true),
                        SY_OBJOWNER = c.String(),
                        SY_OBJNAME = c.String(),
                        SY_OBJOPER = c.String(),
                        SY_OBJSTATUS = c.String(),
                        SY_OBJLUPDT = c.String(),
                        SY_OBJTYPEID = c.String(),
                        SY_OBJTYPCAT = c.String(),
                        SY_OBJSTUPDT = c.String(),
                        SY_OBJRESULT = c.String(),
                        SY_OBJCOUNT = c.String(),
                        SY_OBJACCEPTED = c.String(),
                        SY_OBJREJECTED = c.String(),
                        SY_AUDKEY = c.String(),
                        SY_AUDFLAG = c.String(),
                        SY_STRKEY1 = c.String(),
                        SY_STRKEY2 = c.String(),
                        SY_DBKEY = c.String(),
                        SY_STARTDT = c.String(),
                        SY_STOPDT = c.String(),
                        SY_TOTALCALLS = c.Int(nullable: false),
                        VE_CONTACT = c.Double(),
                        VE_DBERMAIL = c.Int(),
                        VE_DBEMAIL = c.Int(),
                        VE_TELNO = c.String(),
                        VE_ALTTELNO = c.Double(),
                        VE_TELEXNO = c.Double(),
                        VE_ADDR1 = c.String(),
                        VE_ADDR2 = c.String(),
                        VE_ADDR3 = c.String(),
                        VE_ARBAL = c.String(),
                        VE_ARCUTOFF = c.String(),
                        VE_ARIDLINE = c.String(),
                        VE_ARONON = c.String(),
                        VE_ARONOFF = c.String(),
                        VE_GRTNOTE = c.String(),
                        VE_BILLNOTE = c.String(),
                        VE_COLLNOTE = c.String(),
                        VE_SOLANLIST = c.Int(nullable: false),
                        VE_ARTABLEID = c.Int(),
                        VE_FEDTAXID = c.String(),
                        VE_FORMSIGNR = c.String(),
                        VE_FORMTITLE = c.Int(nullable: false),
                        VE_PYSALES = c.DateTime(),
                        VE_TAXCODE = c.String(),
                        VE_GSTSTLMNT = c.String(),
                        VE_POBOXCOUN = c.Int(nullable: false),
                        VE_EMPLOYEE = c.String(),
                        VE_DOCVDATE = c.String(),
                        VE_TAXCLASS = c.Int(nullable: false),
                        VE_INDTAX1 = c.String(),
                        VE_INDTAX2 = c.Int(nullable: false),
                        VE_TAXPOINT = c.Double(),
                        VE_TAXINVBAS = c.Double(),
                        VE_TXOVRPCT = c.Double(),
                        VE_CONTRCTVE = c.Double(),
                        VE_SUBCNTRCT = c.Double(),
                        VE_TXOVRPC05 = c.Double(),
                        VE_TXOVRPC06 = c.Double(),
                        VE_TXOVRPC07 = c.Int(nullable: false),
                        VE_TXOVRPC08 = c.String(),
                        VE_TXOVRPC09 = c.String(),
                        VE_TXOVRPC10 = c.String(),
                        VE_TXOVRPC11 = c.String(),
                        VE_TXOVRPC12 = c.String(),
                        VE_TXOVRPD01 = c.String(),
                        VE_TXOVRPD02 = c.String(),
                        VE_TXOVRPD03 = c.Int(),
                        VE_TXOVRPD04 = c.Double(),
                        VE_TXOVRPD05 = c.Double(),
                        VE_TXOVRPD06 = c.Double(),
                        VE_TXOVRPD07 = c.Double(),
                        VE_TXOVRPD08 = c.Double(),
                        VE_TXOVRPD09 = c.Int(),
                        VE_TXOVRPD10 = c.String(),
                        VE_TXOVRPD11 = c.DateTime(),
                        VE_TXOVRPD12 = c.Double(),
                        VE_TXOVRPX01 = c.String(),
                        VE_TXOVRCODE = c.Int(),
                        VE_TXOVRDATE = c.DateTime(),
                        VE_TXLIAACCT = c.Double(),
                        VE_TXOVRTRAN = c.Double(),
                        VE_IBTTAXPCT = c.Double(),
                        VE_IBARGTXPC = c.Double(),
                        VE_IBTXMETH = c.Double(),
                        VE_IBEXPDATE = c.Double(),
                        VE_AUTOPMT = c.Double(),
                        VE_DISCTYPE = c.Double(),
                        VE_IBVOPENBY = c.Double(),
                        VE_SBLEGLCLS = c.Double(),
                        VE_SBLOCAITY = c.Double(),
                        VE_SBLPRODNM = c.Double(),
                        VE_SBLREGION = c.Double(),
                        VE_SBLSTATE = c.Double(),
                        VE_SBLPRDCND = c.Double(),
                        VE_SBLRGONE = c.Double(),
                        VE_SBLRGTWO = c.Double(),
                        VE_SBLRGTHR = c.Double(),
                        VE_SBLRGFOU = c.Double(),
                        VE_SBLRGFIV = c.Int(nullable: false),
                        VE_SBLRGSIX = c.Int(nullable: false),
                        VE_SBLRGSEV = c.Int(nullable: false),
                        VE_SBLRGEIT = c.String(),
                        VE_SBLRGNIN = c.String(),
                        VE_SBLRGTEN = c.DateTime(),
                        VE_SBLRGELE = c.Int(nullable: false),
                        VE_SBLRGTWE = c.DateTime(),
                        VE_SBLRGTHT = c.DateTime(),
                        VE_BACKHAUL = c.Double(),
                        VE_DESTTER = c.Int(nullable: false),
                        VE_SBLFOLICX = c.Int(nullable: false),
                        VE_CRTAXBPST = c.String(),
                        VE_TXAUTHNUM = c.String(),
                        VE_TX1098POS = c.DateTime(),
                        VE_PHONE2 = c.Int(nullable: false),
                        VE_FAX = c.DateTime(),
                        VE_AUTHORDER = c.DateTime(),
                        VE_TXRCVDATE = c.Double(),
                        VE_PRCTYPALO = c.Int(nullable: false),
                        VE_IBVIDCOUNT = c.Int(nullable: false),
                        VE_IBVIDINVCN = c.String(),
                        VE_G3STR2 = c.String(),
                        VE_G3DATE1 = c.DateTime(),
                        VE_G3NUM1 = c.Int(nullable: false),
                        VE_G3DATE2 = c.DateTime(),
                        VE_G3DATE3 = c.DateTime(),
                        VE_G3AMT = c.Double(),
                        VE_G3NUM2 = c.Int(nullable: false),
                        VE_G3NUM3 = c.Int(nullable: false),
                        VE_G4STR1 = c.String(),
                        VE_G4STR2 = c.String(),
                        VE_G4DATE1 = c.DateTime(),
                        VE_G4NUM1 = c.Int(nullable: false),
                        VE_G4DATE2 = c.DateTime(),
                        VE_G4DATE3 = c.DateTime(),
                        VE_G4AMT = c.Double(),
                        VE_G4NUM2 = c.Int(nullable: false),
                        VE_G4NUM3 = c.Int(nullable: false),
                        VE_G5STR1 = c.String(),
                        VE_G5STR2 = c.String(),
                        VE_G5DATE1 = c.DateTime(),
                        VE_G5NUM1 = c.Int(nullable: false),
                        VE_G5DATE2 = c.DateTime(),
                        VE_G5DATE3 = c.DateTime(),
                        VE_G5AMT = c.Double(),
                        VE_G5NUM2 = c.Int(nullable: false),
                        VE_G5NUM3 = c.Int(nullable: false),
                        VE_G6STR1 = c.String(),
                        VE_G6STR2 = c.String(),
                        VE_G6DATE1 = c.DateTime(),
                        VE_G6NUM1 = c.Int(nullable: false),
                        VE_G6DATE2 = c.DateTime(),
                        VE_G6DATE3 = c.DateTime(),
                        VE_G6AMT = c.Double(),
                        VE_G6NUM2 = c.Byte(nullable: false),
                        VE_G6NUM3 = c.Int(nullable: false),
                        VE_AMT01 = c.Double(),
                        VE_AMT02 = c.Double(),
                        VE_AMT03 = c.Double(),
                        VE_AMT04 = c.Double(),
                        VE_AMT05 = c.Double(),
                        VE_STR01 = c.String(),
                        VE_STR02 = c.String(),
                        VE_DATE01 = c.DateTime(),
                        VE_TIME01 = c.Time(precision: 7),
                        VE_STR03 = c.String(),
                        VE_STR04 = c.String(),
                        VE_INT01 = c.Int(nullable: false),
                        VE_DATE02 = c.DateTime(nullable: false),
                        VE_DATE03 = c.DateTime(nullable: false),
                        VE_INT02 = c.Int(),
                        RESERVED = c.String(maxLength: 128),
                        VE_FLAG = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.SY_REPKEY);
            
        }
        
        /// <summary>
        /// EF calls Down when the database is migrated to a target earlier than this migration's
        /// Id. It must undo exactly what Up did. Anything Up gains later, such as extra indexes or
        /// foreign keys, would also need a matching removal here, placed before the table drop.
        /// </summary>
        public override void Down()
        {
            // Dropping the table removes every row along with the schema, and nothing here copies
            // the data elsewhere. Migrating down and then up again therefore leaves an empty table
            // whose SY_REPKEY identity starts from its seed again.
            DropTable("dbo.Sage300_VENDOR_MST");
        }
    }
}
