/*
 * Builds conformed address rows from vendor address fields through the shared address base class.
 * Each of the five source columns becomes null when empty, is trimmed into its address column, and
 * is added to the business key with nulls compared as equal. Vendors with no qualifying address
 * data are filtered out.
 */
using PriviNia.Core;
using PriviNia.Partners.SeltaZa.Models;
using SqlGenerator;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class VendorToAddress : PelrodorAddressToConformedBase<Vendor>
    {
        public VendorToAddress(int organizationId, AccountDbContext conformedContext = null)
            :base(organizationId, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            this.SourceField(s => string.IsNullOrEmpty(s.Address1) ? null : s.Address1)
                .TrimsTo(address => address.Address1)
                .IsPartOfBusinessKey(SqlGenerator.EqualitySetting.NullValuesAreConsideredEqual);

            this.SourceField(s => string.IsNullOrEmpty(s.Address2) ? null : s.Address2)
                .TrimsTo(address => address.Address2)
                .IsPartOfBusinessKey(SqlGenerator.EqualitySetting.NullValuesAreConsideredEqual); ;

            // Vendor Address3 is written to City; the address join in VendorToVendor relies on
            // this by comparing City with Address3.
            this.SourceField(s => string.IsNullOrEmpty(s.Address3) ? null : s.Address3)
                .TrimsTo(address => address.City)
                .IsPartOfBusinessKey(SqlGenerator.EqualitySetting.NullValuesAreConsideredEqual); ;

            this.SourceField(s => string.IsNullOrEmpty(s.State) ? null : s.State)
                .TrimsTo(address => address.State)
                .IsPartOfBusinessKey(SqlGenerator.EqualitySetting.NullValuesAreConsideredEqual); ;

            this.SourceField(s => string.IsNullOrEmpty(s.ZipCode) ? null : s.ZipCode)
                .TrimsTo(address => address.Zip)
                .IsPartOfBusinessKey(SqlGenerator.EqualitySetting.NullValuesAreConsideredEqual); ;

            // A vendor is kept when any of Address1, Address3, State or ZipCode is non-empty;
            // Address2 alone does not qualify it.
            SourceWhere(job => !string.IsNullOrEmpty(job.Address1) || !string.IsNullOrEmpty(job.Address3) || !string.IsNullOrEmpty(job.State) ||
                               !string.IsNullOrEmpty(job.ZipCode));
        }
    }
}
