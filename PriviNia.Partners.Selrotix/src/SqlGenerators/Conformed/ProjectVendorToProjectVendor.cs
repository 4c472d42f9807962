/*
 * Maps project-to-vendor links from the source system to conformed project vendor rows by
 * resolving both sides to conformed ids. The source vendor id is resolved through the vendor table
 * and the source job id through the job table. A link whose vendor or job has no match is dropped
 * by the inner joins.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class ProjectVendorToProjectVendor : ViewpointNonKeyIdRelationshipDefinitionBase<Models.ProjectVendor, Core.ConformedDbModels.ProjectVendor>
    {
        public ProjectVendorToProjectVendor(int serviceId, int organizationId, PriviNia.Core.ConfigModels.Synchronizer.SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null) 
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public ProjectVendorToProjectVendor(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Both joins match on organization as well as the source id.
            ITable<Core.ConformedDbModels.Vendor> vmVendor = ConformedTableFor<Core.ConformedDbModels.Vendor>(InnerJoin<Models.Vendor>().On<Models.ProjectVendor>(SourceTable, (ven, pv) => ven.OrganizationId == pv.OrganizationId && ven.ServiceDbId == pv.SdbVendorId));

            // The vendor and project ids are the only destination fields mapped here, and both
            // take part in change comparison.
            SourceField(vmVendor, v => v.Id).IsEqualTo(c => c.Vendor_Id).IsUsedInChangeCompare();

            // The source job is the counterpart of the conformed project, so the conformed project
            // id taken from it fills Project_Id.
            ITable<Project> vmProject = ConformedTableFor<Project>(InnerJoin<Job>().On<Models.ProjectVendor>(SourceTable, (cPc, pf) => cPc.OrganizationId == pf.OrganizationId && cPc.ServiceDbId == pf.SdbJobId));

            SourceField(vmProject, v => v.Id).IsEqualTo(c => c.Project_Id).IsUsedInChangeCompare();
        }
    }
}
