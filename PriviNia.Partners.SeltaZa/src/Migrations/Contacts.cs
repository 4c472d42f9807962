/*
 * Moves the database schema forward by creating four contact-related tables and letting ten
 * decimal columns of dbo.PaControlFiles hold nulls, and moves it back by undoing both. Entity
 * Framework's migrator calls Up when applying the migration and Down when rolling it back, using
 * the Id and Target snapshot from the class's other partial half to order migrations. Each of the
 * four tables has the same identity key and ends with the same block of status, country, source,
 * timestamp and removal columns.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Contacts : DbMigration
    {
        /// <summary>
        /// Works in two independent phases: create the tables, then alter columns on an existing
        /// table. No new table references another, so the creation order carries no constraint
        /// dependency.
        /// </summary>
        public override void Up()
        {
            // ServiceDbId is an identity column, so the database assigns it on insert. CountryCode
            // is capped at 3 characters and SourceWebSiteName at 300, so longer values are
            // rejected on insert. Other strings have no length limit set here. In the shared
            // block, SourceEntityDatabaseId is the only nullable int.
            CreateTable(
                "dbo.CrContacts",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        PelrodorMainSpectrumFlag1 = c.String(),
                        StatusId = c.Int(nullable: false),
                        CountryCode = c.String(maxLength: 3),
                        SourceWebSiteName = c.String(maxLength: 300),
                        EffectiveDateTime = c.DateTime(nullable: false),
                        CreateDateTime = c.DateTime(nullable: false),
                        SourceEntityDatabaseId = c.Int(),
                        RemovalFlag = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // All address fields are optional strings. Apart from the key, the only non-nullable
            // columns are StatusId, the two timestamps and RemovalFlag.
            CreateTable(
                "dbo.PaAddresses",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        AddressLine1 = c.String(),
                        AddressLine2 = c.String(),
                        AddressLine3 = c.String(),
                        AddressLine4 = c.String(),
                        City = c.String(),
                        StateOrProvinceCode = c.String(),
                        ZipAndPostalCode = c.String(),
                        CountryName = c.String(),
                        StateOrProvinceName = c.String(),
                        StatusId = c.Int(nullable: false),
                        CountryCode = c.String(maxLength: 3),
                        SourceWebSiteName = c.String(maxLength: 300),
                        EffectiveDateTime = c.DateTime(nullable: false),
                        CreateDateTime = c.DateTime(nullable: false),
                        SourceEntityDatabaseId = c.Int(),
                        RemovalFlag = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // ConvertedAccountServiceDbId and ClientRecipientId are nullable ints with no foreign
            // key declared in this migration, so the schema does not check what they point to. The
            // mobile and direct work phones are kept on the contact row as separate area-code and
            // number strings.
            CreateTable(
                "dbo.PaContacts",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        FirstName = c.String(),
                        LastName = c.String(),
                        MiddleName = c.String(),
                        PhoneticFirstName = c.String(),
                        JobTitle = c.String(),
                        DepartmentName = c.String(),
                        HomeAddressStateOrProvinceName = c.String(),
                        HomeAddressZipAndPostalCode = c.String(),
                        HomeAddressCityName = c.String(),
                        HomeAddressCountryCode = c.String(),
                        HomeAddressCountryName = c.String(),
                        ConvertedAccountServiceDbId = c.Int(),
                        ClientRecipientId = c.Int(),
                        MobilePhoneAreaCode = c.String(),
                        MobilePhoneTelephonenumber = c.String(),
                        WorkDirectPhoneAreaCode = c.String(),
                        WorkDirectPhoneTelephonenumber = c.String(),
                        StatusId = c.Int(nullable: false),
                        CountryCode = c.String(maxLength: 3),
                        SourceWebSiteName = c.String(maxLength: 300),
                        EffectiveDateTime = c.DateTime(nullable: false),
                        CreateDateTime = c.DateTime(nullable: false),
                        SourceEntityDatabaseId = c.Int(),
                        RemovalFlag = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // The phone type and the fax and area-code indicators are free-text strings rather
            // than booleans, so the schema enforces no set of allowed values.
            CreateTable(
                "dbo.PaPhones",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        PhoneTypeName = c.String(),
                        AreaCode = c.String(),
                        Telephonenumber = c.String(),
                        FaxNumberIndicator = c.String(),
                        PhoneAreaCodeIndicator = c.String(),
                        StatusId = c.Int(nullable: false),
                        CountryCode = c.String(maxLength: 3),
                        SourceWebSiteName = c.String(maxLength: 300),
                        EffectiveDateTime = c.DateTime(nullable: false),
                        CreateDateTime = c.DateTime(nullable: false),
                        SourceEntityDatabaseId = c.Int(),
                        RemovalFlag = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Omitting nullable makes the column nullable, while keeping decimal(18,2). Down shows
            // these columns were non-nullable before. With a precision of 18 and a scale of 2,
            // there is room for 16 digits before the decimal point, so larger values overflow.
            AlterColumn("dbo.PaControlFiles", "SequenceList1", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList2", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList3", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList4", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList5", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList6", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList7", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList8", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList9", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList10", c => c.Decimal(precision: 18, scale: 2));
        }
        
        /// <summary>
        /// Undoes Up in reverse: the columns are restored first, and then the tables are dropped,
        /// last-created first.
        /// </summary>
        public override void Down()
        {
            // Puts NOT NULL back on the ten columns, last altered first. If any row has received a
            // null in one of them since Up ran, the database cannot apply the constraint and the
            // rollback fails at that column.
            AlterColumn("dbo.PaControlFiles", "SequenceList10", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList9", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList8", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList7", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList6", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList5", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList4", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList3", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList2", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PaControlFiles", "SequenceList1", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // Dropping the tables discards every row in them. The order mirrors creation in
            // reverse, though no constraints between these tables require it.
            DropTable("dbo.PaPhones");
            DropTable("dbo.PaContacts");
            DropTable("dbo.PaAddresses");
            DropTable("dbo.CrContacts");
        }
    }
}
