/*
 * Maps each Viewpoint vendor's shipping address to a conformed Address. It follows the same field
 * rules as the billing address mapping: empty strings become null, and Address1, Address2, City,
 * State, Zip and Country together make up the business key. Vendors whose shipping address fields
 * are all blank produce no row.
 */
using PriviNia.Core;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class VendorShippingAddressToAddress : ViewpointAddressToConformedBase<PriviNia.Partners.Viewpoint.Models.Vendor>
    {
        public VendorShippingAddressToAddress(int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Because every field is part of the business key, a change in any one of them, even
            // from empty to a value, produces a different key.
            SourceField(s => s.ShippingAddress.Address1).IfEmptyStringThenNullElseValue(address => address.Address1).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.Address2).IfEmptyStringThenNullElseValue(address => address.Address2).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.City).IfEmptyStringThenNullElseValue(address => address.City).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.State).IfEmptyStringThenNullElseValue(address => address.State).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.ZipCode).IfEmptyStringThenNullElseValue(address => address.Zip).IsPartOfBusinessKey();
            SourceField(s => s.ShippingAddress.Country).IfEmptyStringThenNullElseValue(address => address.Country).IsPartOfBusinessKey();

            // Any single filled field keeps the vendor. For example, a shipping address with only
            // ZipCode set yields an Address row with the other five columns null.
            SourceWhere(
                source =>
                    !(string.IsNullOrEmpty(source.ShippingAddress.Address1) &&
                      string.IsNullOrEmpty(source.ShippingAddress.Address2) &&
                      string.IsNullOrEmpty(source.ShippingAddress.City) &&
                      string.IsNullOrEmpty(source.ShippingAddress.State) &&
                      string.IsNullOrEmpty(source.ShippingAddress.ZipCode) &&
                      string.IsNullOrEmpty(source.ShippingAddress.Country)));
        }
    }
}
