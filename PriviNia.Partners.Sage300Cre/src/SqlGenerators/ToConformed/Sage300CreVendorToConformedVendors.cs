using SqlGenerator;

using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    /// <summary>
    /// Maps each vendor from the accounting system onto a conformed Vendor. It fills billing and
    /// shipping addresses and contact details.
    /// </summary>
    public class Sage300CreVendorToConformedVendors : Sage300SdbToConformedBase<ApmMasterVendorTm, Vendor>
    {
        public Sage300CreVendorToConformedVendors(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            SourceField(sdbVendor => sdbVendor.Id)
                .IsEqualTo(confVendor => confVendor.Number)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Name)
                .IsEqualTo(confVendor => confVendor.Name)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Recipient_Account_Number)
                .IsEqualTo(confVendor => confVendor.AccountNumber)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Contact_1_Name)
                .IsEqualTo(confVendor => confVendor.ContactName)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Contact_1_Email_Address)
                .IsEqualTo(confVendor => confVendor.Email)
                .IsUsedInChangeCompare();

            // The business name line fills the DBA name, while Name above fills the main name.
            SourceField(sdbVendor => sdbVendor.Business_Name_Line_1)
                .IsEqualTo(confVendor => confVendor.DbaName)
                .IsUsedInChangeCompare();
            // The second contact's email fills the primary email, and the first contact's email
            // fills Email.
            SourceField(sdbVendor => sdbVendor.Contact_2_Email_Address)
                .IsEqualTo(confVendor => confVendor.PrimaryEmail)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Default_Payment_Type)
                .IsEqualTo(confVendor => confVendor.PaymentMethod)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Telephone)
                .IsEqualTo(confVendor => confVendor.Phone)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Contact_1_Telephone)
                .IsEqualTo(confVendor => confVendor.Phone2)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.Fax_Number)
                .IsEqualTo(confVendor => confVendor.Fax)
                .IsUsedInChangeCompare();
            // The outstanding amount is part of change compare, so any change in balance alone is
            // enough to update the vendor.
            SourceField(sdbVendor => sdbVendor.Outstndg_Amount)
                .IsEqualTo(confVendor => confVendor.Balance)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.Vendor_Notes)
                .IsEqualTo(confVendor => confVendor.Notes)
                .IsUsedInChangeCompare();

            SourceField(sdbVendor => sdbVendor.Address_1)
                .IsEqualTo(confVendor => confVendor.BillingAddress1)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.Address_2)
                .IsEqualTo(confVendor => confVendor.BillingAddress2)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.City)
                .IsEqualTo(confVendor => confVendor.BillingCity)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.State)
                .IsEqualTo(confVendor => confVendor.BillingState)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.ZIP)
                .IsEqualTo(confVendor => confVendor.BillingZip)
                .IsUsedInChangeCompare();

            //shipping addr = billing addr
            SourceField(sdbVendor => sdbVendor.Address_1)
                .IsEqualTo(confVendor => confVendor.ShippingAddress1)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.Address_2)
                .IsEqualTo(confVendor => confVendor.ShippingAddress2)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.City)
                .IsEqualTo(confVendor => confVendor.ShippingCity)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.State)
                .IsEqualTo(confVendor => confVendor.ShippingState)
                .IsUsedInChangeCompare();
            SourceField(sdbVendor => sdbVendor.ZIP)
                .IsEqualTo(confVendor => confVendor.ShippingZip)
                .IsUsedInChangeCompare();

            // The recipient ID, the vendor's tax identifier, feeds TaxId.
            SourceField(sdbVendor => sdbVendor.Recipient_ID)
                .IsEqualTo(confVendor => confVendor.TaxId)
                .IsUsedInChangeCompare();
            // Deleted has no source column and is always written as false.
            DestinationField(d => d.Deleted, false).TransformsDirectlyTo(false);
        }
    }
}
