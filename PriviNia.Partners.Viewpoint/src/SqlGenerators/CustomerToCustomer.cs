/*
 * Declares how a Viewpoint customer row maps onto a conformed customer. The destination number is
 * built from the source code and company, and several contact and payment fields are copied across
 * and flagged for change comparison. The billing and shipping addresses are resolved to ids of
 * existing conformed addresses by left-joining on their trimmed parts. The constructor captures
 * the company group configuration and the separator, and DefineObjectRelationship later reads both
 * to build the number.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;
using Address = PriviNia.Core.ConformedDbModels.Address;
using System;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class CustomerToCustomer : ViewpointTableRelationshipDefinitionBase<Models.Customer, PriviNia.Core.ConformedDbModels.Customer>
    {
        /// <summary>
        /// Supplies CustomerGroup, the company whose customers keep their bare code as the number.
        /// </summary>
        private readonly CompanyGroupConfiguration _companyConfiguration;
        /// <summary>
        /// Goes between the code and the G-prefixed company in the numbers of customers outside the
        /// customer group.
        /// </summary>
        private readonly string _numberSeparator;

        public CustomerToCustomer(CompanyGroupConfiguration companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
            _companyConfiguration = companyConfiguration;
            // A null or empty separator falls back to "-", so this field is never empty after
            // construction.
            _numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;

    }

        public override void DefineObjectRelationship()
        {
            // Number is computed rather than copied. When the customer's company equals the
            // configured customer group, the number is just the code, e.g. 123. Otherwise the
            // code, separator, letter G and company are concatenated, e.g. 123-G2 with the default
            // separator. This number is the business key, so changing the format changes how
            // existing customers are matched.
            DestinationField(t => t.Number, false)
                .Case()
                    .When<Models.Customer>(SourceTable, c => c.Company == _companyConfiguration.CustomerGroup)
                          .Then<Models.Customer>(SourceTable, c => c.Code.ToString())
                    .Else<Models.Customer>(SourceTable, c => c.Code.ToString() + _numberSeparator + "G" + c.Company)
                        .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

                // Each of these direct mappings is also flagged for change comparison.
                SourceField(s => s.Name)
                    .IsEqualTo(s => s.Name)
                    .IsUsedInChangeCompare();

                // Fax and phone are read from the nested billing address but land on the customer
                // itself, not on an address record.
                SourceField(s => s.BillingAddress.Fax)
                    .IsEqualTo(s => s.Fax)
                    .IsUsedInChangeCompare();

                SourceField(s => s.BillingAddress.Phone)
                    .IsEqualTo(s => s.Phone)
                    .IsUsedInChangeCompare();

                SourceField(s => s.ContactName)
                    .IsEqualTo(s => s.ContactName)
                    .IsUsedInChangeCompare();

                // Source ContactEmail maps to destination Email, the only pair among these direct
                // mappings whose names differ.
                SourceField(s => s.ContactEmail)
                    .IsEqualTo(s => s.Email)
                    .IsUsedInChangeCompare();

                SourceField(s => s.PaymentTerms)
                    .IsEqualTo(s => s.PaymentTerms)
                    .IsUsedInChangeCompare();

                // Finds an existing shared address matching the billing address field by field
                // after trimming, treating null and empty as equal, and limited to this
                // organization. Customer addresses are stored without a country, so an address with
                // none matches any country. Being a left join, a customer with no matching address
                // still comes through.
                var address1 = LeftJoin<Address>()
                    .On<Models.Customer>(SourceTable, (a, s) => (a.Address1.Trim() == s.BillingAddress.Address1.Trim() || (string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.BillingAddress.Address1))) &&
                                                               (a.Address2.Trim() == s.BillingAddress.Address2.Trim() || (string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.BillingAddress.Address2))) &&
                                                               (a.City.Trim() == s.BillingAddress.City.Trim() || (string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.BillingAddress.City))) &&
                                                               (a.State.Trim() == s.BillingAddress.State.Trim() || (string.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.BillingAddress.State))) &&
                                                               (a.Zip.Trim() == s.BillingAddress.ZipCode.Trim() || (string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.BillingAddress.ZipCode))) &&
                                                               (a.Country.Trim() == s.BillingAddress.Country.Trim() || string.IsNullOrEmpty(a.Country)) &&
                                                               (a.Organization_Id == s.OrganizationId));

                // The matched address's Id becomes BillingAddress_Id. A customer with no match is
                // kept by the left join, with no address id.
                SourceField(address1, s => s.Id)
                    .IsEqualTo(t => t.BillingAddress_Id)
                    .IsUsedInChangeCompare();

                // Uses the same matching rules as the billing join, applied to the shipping
                // address. As a separate join, it lets each address resolve on its own, so
                // identical billing and shipping addresses match the same rows.
                var shippingAddress = LeftJoin<Address>()
                    .On<Models.Customer>(SourceTable, (a, s) => (a.Address1.Trim() == s.ShippingAddress.Address1.Trim() || (string.IsNullOrEmpty(a.Address1) && string.IsNullOrEmpty(s.ShippingAddress.Address1))) &&
                                                               (a.Address2.Trim() == s.ShippingAddress.Address2.Trim() || (string.IsNullOrEmpty(a.Address2) && string.IsNullOrEmpty(s.ShippingAddress.Address2))) &&
                                                               (a.City.Trim() == s.ShippingAddress.City.Trim() || (string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(s.ShippingAddress.City))) &&
                                                               (a.State.Trim() == s.ShippingAddress.State.Trim() || (string.IsNullOrEmpty(a.State) && string.IsNullOrEmpty(s.ShippingAddress.State))) &&
                                                               (a.Zip.Trim() == s.ShippingAddress.ZipCode.Trim() || (string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(s.ShippingAddress.ZipCode))) &&
                                                               (a.Country.Trim() == s.ShippingAddress.Country.Trim() || string.IsNullOrEmpty(a.Country)) &&
                                                               (a.Organization_Id == s.OrganizationId));

                // Stores the shipping match's Id in ShippingAddress_Id, which is also compared for
                // changes.
                SourceField(shippingAddress, s => s.Id)
                    .IsEqualTo(t => t.ShippingAddress_Id)
                    .IsUsedInChangeCompare();

        }
    }
}
