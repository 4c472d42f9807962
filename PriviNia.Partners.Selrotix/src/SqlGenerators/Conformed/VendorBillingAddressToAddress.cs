/*
 * Builds conformed Address rows from a vendor's billing address columns. Address lines, city,
 * state and country are each trimmed, mapped to null when empty, and used together as the business
 * key, with nulls treated as equal. Vendors whose six billing columns, zip code included, are all
 * null or empty produce no row. The constructor takes only the organization id and optional
 * context.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;
using static SqlGenerator.CaseSensitivitySetting;
using static SqlGenerator.EqualitySetting;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class VendorBillingAddressToAddress : ViewpointAddressToConformedBase<Models.Vendor>
    {
        public VendorBillingAddressToAddress(int organizationId, AccountDbContext conformedContext = null) : base(organizationId, conformedContext)
        {
        }
        
        public override void DefineObjectRelationship()
        {
            // Trimming comes before the empty check, so a value of "   " becomes "" and then null,
            // keying the same as a missing line.
            SourceField(s => s.BillingAddress_Address1.Trim()).IfEmptyStringThenNullElseValue(address => address.Address1).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive);
            SourceField(s => s.BillingAddress_Address2.Trim()).IfEmptyStringThenNullElseValue(address => address.Address2).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive);
            SourceField(s => s.BillingAddress_City.Trim()).IfEmptyStringThenNullElseValue(address => address.City).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive);
            SourceField(s => s.BillingAddress_State.Trim()).IfEmptyStringThenNullElseValue(address => address.State).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive);
            SourceField(s => s.BillingAddress_Country.Trim()).IfEmptyStringThenNullElseValue(address => address.Country).IsPartOfBusinessKey(NullValuesAreConsideredEqual, IsCaseSensitive);

            // A row passes when at least one billing column is non-empty; for example, a vendor
            // with only a city still yields an address.
            SourceWhere(source => !(string.IsNullOrEmpty(source.BillingAddress_Address1) && string.IsNullOrEmpty(source.BillingAddress_Address2) &&
                                    string.IsNullOrEmpty(source.BillingAddress_City) && string.IsNullOrEmpty(source.BillingAddress_State) &&
                                    string.IsNullOrEmpty(source.BillingAddress_ZipCode) && string.IsNullOrEmpty(source.BillingAddress_Country)));
        }
    }
}
