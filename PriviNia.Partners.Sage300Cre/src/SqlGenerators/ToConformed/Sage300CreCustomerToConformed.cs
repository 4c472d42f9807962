/*
 * Declares how a Timberline customer record (ArmMasterCustomerTm) maps onto a conformed Customer.
 * DefineObjectRelationship pairs each source property with a destination property through the
 * SourceField…IsEqualTo chain. The customer Id is the only business key, so records are matched on
 * Id against Number. Every other mapped field is flagged for change comparison. Deleted has no
 * source and is given a constant value.
 */
using SqlGenerator;

using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToConformed
{
    public class Sage300CreCustomerToConformed : Sage300SdbToConformedBase<ArmMasterCustomerTm, Customer>
    {
        /// <summary>
        /// Passes all arguments to the base unchanged; conformedContext may be omitted and then
        /// arrives as null.
        /// </summary>
        public Sage300CreCustomerToConformed(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // This is the only IsPartOfBusinessKey call here, so matching rests entirely on Id
            // equalling Number, with normal equality and case-sensitivity settings; every later
            // mapping only feeds change comparison.
            SourceField(timbCust => timbCust.Id)
                .IsEqualTo(confCust => confCust.Number)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

            // Name feeds three destinations (Name here, DisplayName and ContactName below), so a
            // rename in the source shows up as a change in all three.
            SourceField(timbCust => timbCust.Name)
                .IsEqualTo(confCust => confCust.Name)
                .IsUsedInChangeCompare();

            SourceField(timbCust => timbCust.Name)
                .IsEqualTo(confCust => confCust.DisplayName)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Status)
                .IsEqualTo(confCust => confCust.Status)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Telephone)
                .IsEqualTo(confCust => confCust.Phone)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Fax)
                .IsEqualTo(confCust => confCust.Fax)
                .IsUsedInChangeCompare();

            SourceField(timbCust => timbCust.Credit_Limit)
                .IsEqualTo(confCust => confCust.CreditLimit)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Name)
                .IsEqualTo(confCust => confCust.ContactName)
                .IsUsedInChangeCompare();
            // Email_Address goes to Email, while Billing_Email_Address is mapped separately to
            // BillingContactEmail further down.
            SourceField(timbCust => timbCust.Email_Address)
                .IsEqualTo(confCust => confCust.Email)
                .IsUsedInChangeCompare();



            SourceField(timbCust => timbCust.Billing_Address_1)
                .IsEqualTo(confCust => confCust.BillingAddress1)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Billing_Address_2)
                .IsEqualTo(confCust => confCust.BillingAddress2)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Billing_Address_3)
                .IsEqualTo(confCust => confCust.BillingAddress3)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Billing_City)
                .IsEqualTo(confCust => confCust.BillingCity)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Billing_State)
                .IsEqualTo(confCust => confCust.BillingState)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Billing_ZIP_Code)
                .IsEqualTo(confCust => confCust.BillingZip)
                .IsUsedInChangeCompare();


            // The unprefixed address, city, state and ZIP source fields fill the Shipping*
            // columns, not the billing ones.
            SourceField(timbCust => timbCust.Address_1)
                .IsEqualTo(confCust => confCust.ShippingAddress1)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Address_2)
                .IsEqualTo(confCust => confCust.ShippingAddress2)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.Address_3)
                .IsEqualTo(confCust => confCust.ShippingAddress3)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.City)
                .IsEqualTo(confCust => confCust.ShippingCity)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.State)
                .IsEqualTo(confCust => confCust.ShippingState)
                .IsUsedInChangeCompare();
            SourceField(timbCust => timbCust.ZIP_Code)
                .IsEqualTo(confCust => confCust.ShippingZip)
                .IsUsedInChangeCompare();

            SourceField(timbCust => timbCust.Billing_Email_Address)
                .IsEqualTo(confCust => confCust.BillingContactEmail)
                .IsUsedInChangeCompare();

            // Deleted has no source field, so it is written with the constant false rather than
            // copied from the customer record.
            DestinationField(d => d.Deleted, false).TransformsDirectlyTo(false);
        }
    }
}
