/*
 * Maps each Viewpoint vendor's billing address to a conformed Address. Six fields are copied with
 * empty strings stored as null, and all six together form the business key. Vendors whose billing
 * address fields are all null or empty are skipped. Unlike the job address mapping, Country is
 * included and values are not trimmed.
 */
using PriviNia.Core;
using SqlGenerator;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class VendorBillingAddressToAddress : ViewpointAddressToConformedBase<PriviNia.Partners.Viewpoint.Models.Vendor>
    {
        public VendorBillingAddressToAddress(int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Storing "" as null means a vendor with an empty field and one with a null field
            // produce the same value for that part of the key.
            SourceField(s => s.BillingAddress.Address1).IfEmptyStringThenNullElseValue(address => address.Address1).IsPartOfBusinessKey();
            SourceField(s => s.BillingAddress.Address2).IfEmptyStringThenNullElseValue(address => address.Address2).IsPartOfBusinessKey();
            SourceField(s => s.BillingAddress.City).IfEmptyStringThenNullElseValue(address => address.City).IsPartOfBusinessKey();
            SourceField(s => s.BillingAddress.State).IfEmptyStringThenNullElseValue(address => address.State).IsPartOfBusinessKey();
            SourceField(s => s.BillingAddress.ZipCode).IfEmptyStringThenNullElseValue(address => address.Zip).IsPartOfBusinessKey();
            SourceField(s => s.BillingAddress.Country).IfEmptyStringThenNullElseValue(address => address.Country).IsPartOfBusinessKey();

            // A vendor is skipped only when all six fields are null or empty. For example, a
            // billing address with only Country set is still mapped, whereas the conformed address
            // temp table would drop it.
            SourceWhere(
                source =>
                    !(string.IsNullOrEmpty(source.BillingAddress.Address1) &&
                      string.IsNullOrEmpty(source.BillingAddress.Address2) &&
                      string.IsNullOrEmpty(source.BillingAddress.City) &&
                      string.IsNullOrEmpty(source.BillingAddress.State) &&
                      string.IsNullOrEmpty(source.BillingAddress.ZipCode) &&
                      string.IsNullOrEmpty(source.BillingAddress.Country)));
        }
    }
}
