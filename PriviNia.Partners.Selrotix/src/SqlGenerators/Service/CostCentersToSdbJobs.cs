/*
 * Declares how conformed cost centers map to Job rows. A cost center's Number is matched against
 * CleanJobCode. Customer and project manager codes are reached through left joins on the customer
 * and employee tables. Cost centers with a null Number are filtered out. JobStatus is set to a
 * constant on every sync.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class CostCentersToSdbJobs : ViewpointConformedToSdbRelationship<CostCenter, Job>
    {
        public CostCentersToSdbJobs(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public CostCentersToSdbJobs(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Unlike the fields below, this Number to CleanJobCode pairing is not marked for
            // change comparison.
            SourceField(a => a.Number).IsEqualTo(b => b.CleanJobCode);

            // The left join keeps cost centers that have no customer. Matching on Organization_Id
            // as well as Id keeps the customer within the cost center's own organization.
            var customerJoin = LeftJoin<Core.ConformedDbModels.Customer>().On<CostCenter>(SourceTable,
                (customer, src) => customer.Id == src.Customer_Id && customer.Organization_Id == src.Organization_Id);

            // The customer's Code is read through the table that SdbTableFor returns for this join
            // and compared with CustomerCode.
            var cust = SdbTableFor<Models.Customer>(customerJoin);
            SourceField(cust, tc => tc.Code).IsEqualTo(t => t.CustomerCode).IsUsedInChangeCompare();

            SourceWhere(s=>s.Number!=null);

            SourceField(s => s.Description).IsEqualTo(t => t.Description).IsUsedInChangeCompare();
            SourceField(s => s.StartDate).IsEqualTo(t => t.StartMonth).IsUsedInChangeCompare();

            SourceField(s => s.Notes).IsEqualTo(t => t.JobNotes).IsUsedInChangeCompare();

            // This mapping is declared in DefineObjectRelationship rather than the insert-only
            // method, so the constant 1 is part of the regular mappings.
            DestinationField(b => b.JobStatus).TransformsDirectlyTo(1);

            // The manager lookup follows the customer pattern: a left join on Manager_Id scoped by
            // organization, then EmployeeCode compared with ProjectManagerEmployeeCode.
            var employeeJoin = LeftJoin<Core.ConformedDbModels.Employee>().On<CostCenter>(SourceTable,
                (employee, src) => employee.Id == src.Manager_Id && employee.Organization_Id == src.Organization_Id);
            var emp = SdbTableFor<Models.Employee>(employeeJoin);
            SourceField(emp, te => te.EmployeeCode).IsEqualTo(s => s.ProjectManagerEmployeeCode).IsUsedInChangeCompare();

        }
    }
}
