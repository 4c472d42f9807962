/*
 * Maps the address embedded in each Viewpoint employee to a conformed address. Every trimmed part
 * except country forms the business key, so two employees whose trimmed parts agree identify the
 * same address.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class EmployeeAddressToAddress : ViewpointAddressToConformedBase<Models.Employee>
    {
        public EmployeeAddressToAddress(int serviceId, int organizationId, bool isSystemOfRecord, Core.AccountDbContext conformedContext) 
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {}

        public override void DefineObjectRelationship()
        {
            // Trimming here mirrors the trimmed comparison that EmployeeToEmployee uses when it
            // looks up an employee's address id.
            SourceField(s => s.Address.Address1)
                .TrimsTo(address => address.Address1)
                .IsPartOfBusinessKey();

            SourceField(s => s.Address.Address2)
                .TrimsTo(address => address.Address2)
                .IsPartOfBusinessKey();

            SourceField(s => s.Address.City)
                .TrimsTo(address => address.City)
                .IsPartOfBusinessKey();

            SourceField(s => s.Address.State)
                .TrimsTo(address => address.State)
                .IsPartOfBusinessKey();

            SourceField(s => s.Address.ZipCode)
                .TrimsTo(address => address.Zip)
                .IsPartOfBusinessKey();

            // Skips employees whose checked parts are all empty. Address2 is not checked, so an
            // employee with only Address2 filled gets no address.
            SourceWhere(job => !string.IsNullOrEmpty(job.Address.Address1) ||
                               !string.IsNullOrEmpty(job.Address.City) ||
                               !string.IsNullOrEmpty(job.Address.State) ||
                               !string.IsNullOrEmpty(job.Address.ZipCode));
        }
    }
}
