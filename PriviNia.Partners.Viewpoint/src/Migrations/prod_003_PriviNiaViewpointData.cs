/*
 * Migration that adds the dbo.Firms table in Up and removes it in Down. The table is keyed on an
 * identity Id and holds firm contact, statement, mailing, vendor and activity columns.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class prod_003_PriviNiaViewpointData : DbMigration
    {
        public override void Up()
        {
            // The int and long columns are declared NOT NULL, while the string columns are
            // nullable. Without a maxLength, they map to nvarchar(max) on SQL Server. ActiveDate
            // and InactiveDate stay nullable, with precision 0, so fractional seconds are not
            // stored.
            CreateTable(
                "dbo.Firms",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        MasterFirm = c.Int(nullable: false),
                        FirmNumber = c.Int(nullable: false),
                        FirmName = c.String(),
                        SortName = c.String(),
                        Address = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        Country = c.String(),
                        Phone = c.String(),
                        Fax = c.String(),
                        Email = c.String(),
                        Contact = c.String(),
                        EmailNotes = c.String(),
                        Order0 = c.String(),
                        Attention = c.String(),
                        StatementName = c.String(),
                        StatementAddress = c.String(),
                        StatementCity = c.String(),
                        StatementState = c.String(),
                        StatementZip = c.String(),
                        TaxID = c.String(),
                        MailCode = c.Int(nullable: false),
                        MailFormat = c.String(),
                        VendorGroup = c.Int(nullable: false),
                        GLCompany = c.String(),
                        InUse = c.Int(nullable: false),
                        ActiveDate = c.DateTime(precision: 0),
                        InactiveDate = c.DateTime(precision: 0),
                        UniqueAttchID = c.Long(nullable: false),
                        KeyID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            // Dropping the table also deletes every Firms row, so rolling this migration back
            // loses that data.
            DropTable("dbo.Firms");
        }
    }
}
