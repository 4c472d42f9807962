/*
 * Maps a Sage 300 CRE vendor master row (ApmMasterVendorTm) onto a conformed Vendor row.
 * DefineObjectRelationship registers one source-to-destination pair per call, plus one computed
 * value for Active. Every pair is marked with IsUsedInChangeCompare, so each mapped column takes
 * part in the change comparison. Several source columns feed more than one destination column, so
 * one edit in the source shows up in each of those columns.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class ApmMasterVendorTmsToVendor : Sage300CreConformedRelationship<ApmMasterVendorTm, Vendor>
    {
        /// <summary>
        /// Unlike the other generators here, conformedContext has no default value, so every caller
        /// must pass one.
        /// </summary>
        public ApmMasterVendorTmsToVendor(int serviceId, int organizationId,
           SyncOptions syncOptions,
           AccountDbContext conformedContext
           ) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        public override void DefineObjectRelationship()
        {
            // The vendor's source Id becomes the conformed Number.
            // ConformedVendorInsurancePoliciesToSdb later matches this Number against the source
            // Vendor column when it maps back to the Sdb vendor.
            this.SourceField(s => s.Id).IsEqualTo(d => d.Number).IsUsedInChangeCompare();
            this.SourceField(s => s.Recipient_Account_Number).IsEqualTo(d => d.AccountNumber)
                .IsUsedInChangeCompare();
            // Address_1 is mapped twice, here to BillingAddress and further down to
            // BillingAddress1, so both destination columns hold the same first address line.
            this.SourceField(s => s.Address_1).IsEqualTo(d => d.BillingAddress).IsUsedInChangeCompare();
            this.SourceField(s => s.Contact_1_Name).IsEqualTo(d => d.ContactName).IsUsedInChangeCompare();
            // Contact_1_Email_Address fills three destination columns: Email, PrimaryEmail and
            // BillingContactEmail.
            this.SourceField(s => s.Contact_1_Email_Address).IsEqualTo(d => d.Email).IsUsedInChangeCompare();
            this.SourceField(s => s.Name).IsEqualTo(d => d.Name).IsUsedInChangeCompare();
            // Name is copied into both Name and DisplayName.
            this.SourceField(s => s.Name).IsEqualTo(d => d.DisplayName).IsUsedInChangeCompare();
            this.SourceField(s => s.Contact_1_Email_Address).IsEqualTo(d => d.PrimaryEmail).IsUsedInChangeCompare();
            this.SourceField(s => s.Payment_Days).IsEqualTo(d => d.PaymentTerms).IsUsedInChangeCompare();
            this.SourceField(s => s.Default_Payment_Type).IsEqualTo(d => d.PaymentMethod).IsUsedInChangeCompare();
            this.SourceField(s => s.Telephone).IsEqualTo(d => d.Phone).IsUsedInChangeCompare();
            // Contact_1_Telephone feeds both Phone2 and BillingContactPhoneNumber, while the main
            // Telephone goes to Phone.
            this.SourceField(s => s.Contact_1_Telephone).IsEqualTo(d => d.Phone2).IsUsedInChangeCompare();
            this.SourceField(s => s.Fax_Number).IsEqualTo(d => d.Fax).IsUsedInChangeCompare();
            this.SourceField(s => s.Outstndg_Amount).IsEqualTo(d => d.Balance).IsUsedInChangeCompare();
            this.SourceField(s => s.Vendor_Notes).IsEqualTo(d => d.Notes).IsUsedInChangeCompare();
            this.SourceField(s => s).IsEqualTo(d => d.BillingAddressLabel).IsUsedInChangeCompare();
            this.SourceField(s => s.Address_1).IsEqualTo(d => d.BillingAddress1).IsUsedInChangeCompare();
            this.SourceField(s => s.Address_2).IsEqualTo(d => d.BillingAddress2).IsUsedInChangeCompare();
            this.SourceField(s => s.City).IsEqualTo(d => d.BillingCity).IsUsedInChangeCompare();
            this.SourceField(s => s.State).IsEqualTo(d => d.BillingState).IsUsedInChangeCompare();
            this.SourceField(s => s.ZIP).IsEqualTo(d => d.BillingZip).IsUsedInChangeCompare();
            this.SourceField(s => s.First_Name).IsEqualTo(d => d.BillingContactFirstName).IsUsedInChangeCompare();
            this.SourceField(s => s.Last_Name).IsEqualTo(d => d.BillingContactLastName).IsUsedInChangeCompare();
            this.SourceField(s => s.Contact_1_Email_Address).IsEqualTo(d => d.BillingContactEmail).IsUsedInChangeCompare();
            this.SourceField(s => s.Contact_1_Telephone).IsEqualTo(d => d.BillingContactPhoneNumber).IsUsedInChangeCompare();

            // Active is the inverse of the on-hold flag. When Onhold_Status equals the string "1",
            // the vendor is written as inactive (false). Any other value takes the Else branch and
            // is written as active; for example, "0" gives true.
            this.DestinationField(d => d.Active)
                .Case()
                .When<ApmMasterVendorTm>(this.SourceTable, s => s.Onhold_Status == "1")
                .Then(false)
                .Else(true).IsUsedInChangeCompare();
            // TaxId comes from Recipient_ID, while Recipient_Account_Number goes to AccountNumber.
            this.SourceField(s => s.Recipient_ID).IsEqualTo(d => d.TaxId).IsUsedInChangeCompare();
        }
    }
}
