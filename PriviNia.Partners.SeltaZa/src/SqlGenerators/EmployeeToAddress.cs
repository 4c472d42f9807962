/*
 * Derives conformed address rows from employee rows. Street, the Address field, state and zip
 * become Address1, City, State and Zip after trimming. Together they form the business key, with
 * nulls counted as equal, so employees who share an address yield one row. The base class adds the
 * organization to that key and to the filter.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.SeltaZa.Models;
using Employee = PriviNia.Partners.SeltaZa.Models.Employee;
using SqlGenerator;

namespace PriviNia.Partners.SeltaZa.SqlGenerators
{
    public class EmployeeToAddress : PelrodorAddressToConformedBase<Employee>
    {
        public EmployeeToAddress(int organizationId, AccountDbContext conformedContext = null) : base(organizationId, conformedContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Empty strings become null, so "" and null give the same key value.
            SourceField(s => string.IsNullOrEmpty(s.StreetAddress) ? null : s.StreetAddress).TrimsTo(address => address.Address1).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => string.IsNullOrEmpty(s.Address) ? null : s.Address).TrimsTo(address => address.City).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => string.IsNullOrEmpty(s.State) ? null : s.State).TrimsTo(address => address.State).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);
            SourceField(s => string.IsNullOrEmpty(s.ZipCode) ? null : s.ZipCode).TrimsTo(address => address.Zip).IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual);

            // An employee with all four fields empty is skipped and creates no address.
            SourceWhere(job => !string.IsNullOrEmpty(job.StreetAddress) || !string.IsNullOrEmpty(job.Address) || !string.IsNullOrEmpty(job.State) || !string.IsNullOrEmpty(job.ZipCode));
        }
    }
}
