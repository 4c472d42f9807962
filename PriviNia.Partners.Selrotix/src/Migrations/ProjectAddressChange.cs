/*
 * Moves the mailing and shipping address fields of the dbo.Jobs table from columns named with an
 * underscore, such as MailingAddress_City, to flat columns without one, such as MailingCity. Up
 * adds the sixteen flat columns and then drops the sixteen underscore columns. Down undoes this by
 * adding the underscore columns back and dropping the flat ones. Neither direction copies values
 * between the old and new columns.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ProjectAddressChange : DbMigration
    {
        /// <summary>
        /// Adds every new column before dropping any old one, so dbo.Jobs always has one of the two
        /// address layouts at each step.
        /// </summary>
        public override void Up()
        {
            // c.String() with no arguments gives a nullable column with no length limit, so it can
            // be added to a table that already has rows without supplying a default.
            AddColumn("dbo.Jobs", "MailingAddress1", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress2", c => c.String());
            AddColumn("dbo.Jobs", "MailingCity", c => c.String());
            AddColumn("dbo.Jobs", "MailingState", c => c.String());
            AddColumn("dbo.Jobs", "MailingZipCode", c => c.String());
            AddColumn("dbo.Jobs", "MailingPhone", c => c.String());
            AddColumn("dbo.Jobs", "MailingFax", c => c.String());
            AddColumn("dbo.Jobs", "MailingCountry", c => c.String());
            // The shipping columns mirror the eight mailing columns above one for one: Address1,
            // Address2, City, State, ZipCode, Phone, Fax and Country.
            AddColumn("dbo.Jobs", "ShippingAddress1", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress2", c => c.String());
            AddColumn("dbo.Jobs", "ShippingCity", c => c.String());
            AddColumn("dbo.Jobs", "ShippingState", c => c.String());
            AddColumn("dbo.Jobs", "ShippingZipCode", c => c.String());
            AddColumn("dbo.Jobs", "ShippingPhone", c => c.String());
            AddColumn("dbo.Jobs", "ShippingFax", c => c.String());
            AddColumn("dbo.Jobs", "ShippingCountry", c => c.String());
            // Dropping a column also drops the values it holds, so any address data still in these
            // columns is gone after Up runs.
            DropColumn("dbo.Jobs", "MailingAddress_Address1");
            DropColumn("dbo.Jobs", "MailingAddress_Address2");
            DropColumn("dbo.Jobs", "MailingAddress_City");
            DropColumn("dbo.Jobs", "MailingAddress_State");
            DropColumn("dbo.Jobs", "MailingAddress_ZipCode");
            DropColumn("dbo.Jobs", "MailingAddress_Phone");
            DropColumn("dbo.Jobs", "MailingAddress_Fax");
            DropColumn("dbo.Jobs", "MailingAddress_Country");
            // These eight drops match the eight shipping columns added above, field for field.
            DropColumn("dbo.Jobs", "ShippingAddress_Address1");
            DropColumn("dbo.Jobs", "ShippingAddress_Address2");
            DropColumn("dbo.Jobs", "ShippingAddress_City");
            DropColumn("dbo.Jobs", "ShippingAddress_State");
            DropColumn("dbo.Jobs", "ShippingAddress_ZipCode");
            DropColumn("dbo.Jobs", "ShippingAddress_Phone");
            DropColumn("dbo.Jobs", "ShippingAddress_Fax");
            DropColumn("dbo.Jobs", "ShippingAddress_Country");
        }
        
        /// <summary>
        /// Runs the steps of Up in reverse, and in the reverse field order, so the schema returns
        /// to the layout it had before Up.
        /// </summary>
        public override void Down()
        {
            // Restored columns come back empty and nullable; the values they held before Up are
            // not recovered.
            AddColumn("dbo.Jobs", "ShippingAddress_Country", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_Fax", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_Phone", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_ZipCode", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_State", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_City", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_Address2", c => c.String());
            AddColumn("dbo.Jobs", "ShippingAddress_Address1", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_Country", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_Fax", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_Phone", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_ZipCode", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_State", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_City", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_Address2", c => c.String());
            AddColumn("dbo.Jobs", "MailingAddress_Address1", c => c.String());
            // The flat columns are dropped only after the underscore columns exist again, so the
            // values they hold are discarded.
            DropColumn("dbo.Jobs", "ShippingCountry");
            DropColumn("dbo.Jobs", "ShippingFax");
            DropColumn("dbo.Jobs", "ShippingPhone");
            DropColumn("dbo.Jobs", "ShippingZipCode");
            DropColumn("dbo.Jobs", "ShippingState");
            DropColumn("dbo.Jobs", "ShippingCity");
            DropColumn("dbo.Jobs", "ShippingAddress2");
            DropColumn("dbo.Jobs", "ShippingAddress1");
            DropColumn("dbo.Jobs", "MailingCountry");
            DropColumn("dbo.Jobs", "MailingFax");
            DropColumn("dbo.Jobs", "MailingPhone");
            DropColumn("dbo.Jobs", "MailingZipCode");
            DropColumn("dbo.Jobs", "MailingState");
            DropColumn("dbo.Jobs", "MailingCity");
            DropColumn("dbo.Jobs", "MailingAddress2");
            DropColumn("dbo.Jobs", "MailingAddress1");
        }
    }
}
