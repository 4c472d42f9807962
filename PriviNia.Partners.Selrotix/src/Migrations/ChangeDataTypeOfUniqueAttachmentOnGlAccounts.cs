/*
 * Changes the UniqueAttchID column on three general ledger tables to a nullable varchar(10) when
 * migrated up, and back to a required int when migrated down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeDataTypeOfUniqueAttachmentOnGlAccounts : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.GeneralLedgerAccountParts", "UniqueAttchID", c => c.String(maxLength: 10, unicode: false));
            AlterColumn("dbo.GeneralLedgerAccountPartValues", "UniqueAttchID", c => c.String(maxLength: 10, unicode: false));
            AlterColumn("dbo.GeneralLedgerAccounts", "UniqueAttchID", c => c.String(maxLength: 10, unicode: false));
        }
        
        public override void Down()
        {
            // Reverting needs every stored UniqueAttchID to be non-null and convertible to an
            // integer.
            AlterColumn("dbo.GeneralLedgerAccounts", "UniqueAttchID", c => c.Int(nullable: false));
            AlterColumn("dbo.GeneralLedgerAccountPartValues", "UniqueAttchID", c => c.Int(nullable: false));
            AlterColumn("dbo.GeneralLedgerAccountParts", "UniqueAttchID", c => c.Int(nullable: false));
        }
    }
}
