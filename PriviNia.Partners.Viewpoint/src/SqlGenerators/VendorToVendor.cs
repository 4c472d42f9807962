/*
 * Maps Viewpoint vendor records onto conformed vendor rows for the SQL generator. The constructor
 * keeps the company group settings and a number separator. DefineObjectRelationship builds the
 * vendor number business key and lists name, contact, phone, fax, email, notes and payment terms
 * for change comparison. It also left-joins the conformed address temp table twice to find the
 * billing and shipping address ids. Its base class adds insert-only rules that copy KeyId and set
 * Deleted to false.
 */
using System;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class VendorToVendor : ViewpointTableRelationshipDefinitionBase<Vendor, Core.ConformedDbModels.Vendor>
    {
        /// <summary>
        /// Supplies the VendorGroup number that each vendor's Company is compared with when
        /// building Number.
        /// </summary>
        private readonly CompanyGroupConfiguration _companyConfiguration;
        private readonly string _numberSeparator;

        public VendorToVendor(CompanyGroupConfiguration companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
            // A null or empty separator falls back to "-".
            _numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;
            _companyConfiguration = companyConfiguration;
        }

        public override void DefineObjectRelationship()
        {
            // Number is the business key. A vendor whose Company equals VendorGroup keeps its
            // plain code, so code 1042 gives "1042". Otherwise the separator, "G" and the company
            // are appended: code 1042 in company 3 with the default separator gives "1042-G3", so
            // equal codes from different companies get different numbers.
            DestinationField(t => t.Number)
                .Case()
                    .When<Vendor>(SourceTable, c => c.Company == _companyConfiguration.VendorGroup)
                        .Then<Vendor>(SourceTable, c => c.Code.ToString())
                    .Else<Vendor>(SourceTable, c => c.Code.ToString() + _numberSeparator + "G" + c.Company)
                .IsPartOfBusinessKey();

            // These fields are copied straight across and also take part in the change comparison;
            // phone and fax come from the vendor's billing address, not the shipping one.
            SourceField(s => s.ContactName).IsEqualTo(t => t.ContactName).IsUsedInChangeCompare();
            SourceField(s => s.Name).IsEqualTo(v => v.Name).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress.Phone).IsEqualTo(v => v.Phone).IsUsedInChangeCompare();
            SourceField(s => s.BillingAddress.Fax).IsEqualTo(v => v.Fax).IsUsedInChangeCompare();
            SourceField(s => s.ContactEmail).IsEqualTo(v => v.Email).IsUsedInChangeCompare();
            SourceField(s => s.VendorNotes).IsEqualTo(v => v.Notes).IsUsedInChangeCompare();
            SourceField(s => s.PaymentTerms).IsEqualTo(v => v.PaymentTerms).IsUsedInChangeCompare();

            //Doing left joins to account for hand-jammed Viewpoint records that don't have addresses in the source table

            //Handling the billing address
            var billingAddressJoin = LeftJoinTempTable<ConformedAddressTempTable, Core.ConformedDbModels.Address>()
                .On<Vendor>(SourceTable,
                    (address, vendor) => (address.Address1 == vendor.BillingAddress.Address1 || (address.Address1 == null && String.IsNullOrEmpty(vendor.BillingAddress.Address1))) &&
                                         (address.Address2 == vendor.BillingAddress.Address2 || (address.Address2 == null && String.IsNullOrEmpty(vendor.BillingAddress.Address2))) &&
                                         (address.City == vendor.BillingAddress.City || (address.City == null && String.IsNullOrEmpty(vendor.BillingAddress.City))) &&
                                         (address.State == vendor.BillingAddress.State || (address.State == null && String.IsNullOrEmpty(vendor.BillingAddress.State))) &&
                                         (address.Zip == vendor.BillingAddress.ZipCode || (address.Zip == null && String.IsNullOrEmpty(vendor.BillingAddress.ZipCode))) &&
                                         (address.Country == vendor.BillingAddress.Country || (address.Country == null && String.IsNullOrEmpty(vendor.BillingAddress.Country))));
            // An address row matches when each of the six parts is equal, or when the row's part
            // is null and the vendor's part is null or empty, so an Address2 of "" matches a null
            // Address2. With no matching row, the left join gives no Id for BillingAddress_Id.
            SourceField<Core.ConformedDbModels.Address>(billingAddressJoin, s => s.Id).IsEqualTo(t => t.BillingAddress_Id).IsUsedInChangeCompare();

            //Handling the shipping address
            var shippingAddressJoin = LeftJoinTempTable<ConformedAddressTempTable, Core.ConformedDbModels.Address>()
                .On<Vendor>(SourceTable,
                    (address, vendor) => (address.Address1 == vendor.ShippingAddress.Address1 || (address.Address1 == null && String.IsNullOrEmpty(vendor.ShippingAddress.Address1))) &&
                                         (address.Address2 == vendor.ShippingAddress.Address2 || (address.Address2 == null && String.IsNullOrEmpty(vendor.ShippingAddress.Address2))) &&
                                         (address.City == vendor.ShippingAddress.City || (address.City == null && String.IsNullOrEmpty(vendor.ShippingAddress.City))) &&
                                         (address.State == vendor.ShippingAddress.State || (address.State == null && String.IsNullOrEmpty(vendor.ShippingAddress.State))) &&
                                         (address.Zip == vendor.ShippingAddress.ZipCode || (address.Zip == null && String.IsNullOrEmpty(vendor.ShippingAddress.ZipCode))) &&
                                         (address.Country == vendor.ShippingAddress.Country || (address.Country == null && String.IsNullOrEmpty(vendor.ShippingAddress.Country))));
            // This uses the same matching against the shipping parts; because it is a separate
            // join, billing and shipping may resolve to different address rows.
            SourceField<Core.ConformedDbModels.Address>(shippingAddressJoin, s => s.Id).IsEqualTo(t => t.ShippingAddress_Id).IsUsedInChangeCompare();
        }
    }
}
