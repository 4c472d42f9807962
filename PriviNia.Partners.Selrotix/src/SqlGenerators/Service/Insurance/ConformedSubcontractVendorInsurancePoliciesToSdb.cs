/*
 * Creates Sdb subcontract-vendor-insurance-policy link rows from the conformed links of one
 * organization. SyncSubcontractVendorInsurancePolicy reads every conformed
 * SubcontractVendorInsurancePolicies row for the organization. It looks up the conformed
 * subcontract and the conformed policy by the link's ids. Each is then mapped to its VpContext row
 * by matching OriginalSourceObjectId to ServiceDbId, and a new link entity is added for each
 * complete pair. Nothing is saved here; the caller must save VpContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using System.Data.Entity;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Models;
using ConformedSubcontract = PriviNia.Core.ConformedDbModels.Subcontract;
using SdbSubcontract = PriviNia.Partners.Selrotix.Models.Subcontract;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConformedSubcontractVendorInsurancePoliciesToSdb
    {
        AccountDbContext ConformedContext { get; set; }
        ViewpointContext VpContext { get; set; }
        int OrganizationId { get; set; }

        public ConformedSubcontractVendorInsurancePoliciesToSdb(int organizationId, AccountDbContext conformedContext, ViewpointContext vpContext)
        {
            ConformedContext = conformedContext;
            VpContext = vpContext;
            OrganizationId = organizationId;
        }

        public async Task SyncSubcontractVendorInsurancePolicy()
        {
            var conformedSubcontractVIS = await ConformedContext.Set<SubcontractVendorInsurancePolicies>().Where(a => a.Organization_Id == OrganizationId).ToListAsync();

            foreach (var subcontractVendorInsurancePolicies in conformedSubcontractVIS)
            {
                var confSubcontract = await ConformedContext.Set<ConformedSubcontract>().Where(a => a.Id == subcontractVendorInsurancePolicies.Subcontract_Id).FirstOrDefaultAsync();
                if (confSubcontract == null) continue;
                // A missing Sdb subcontract is not checked at this point, so the policy lookups
                // still run; the null check happens together with the policy check below.
                var vpSubcontract = await VpContext.Set<SdbSubcontract>().Where(a => a.ServiceDbId == confSubcontract.OriginalSourceObjectId).FirstOrDefaultAsync();

                var confVbendorInsurancePolicies = await ConformedContext.Set<VendorInsurancePolicies>().Where(a => a.Id == subcontractVendorInsurancePolicies.VendorInsurancePolicies_Id).FirstOrDefaultAsync();
                if (confVbendorInsurancePolicies == null) continue;
                var vpVendorInsurancePolicy = await VpContext.Set<VendorInsurancePolicy>().Where(a => a.ServiceDbId == confVbendorInsurancePolicies.OriginalSourceObjectId).FirstOrDefaultAsync();
                // Both Sdb ends must exist before the new row reads their ServiceDbId values;
                // otherwise the link is skipped.
                if (vpSubcontract == null || vpVendorInsurancePolicy == null) continue;

                // VendorInsurancePolicieSdbId takes the Sdb policy's ServiceDbId.
                // OriginalConformedObjectId records the conformed link id, so the row can be
                // traced back to its source.
                var sdbModel = new SubcontractVendorInsurancePolicy()
                {
                    CreatedUtc = DateTime.UtcNow,
                    ModifiedUtc = DateTime.UtcNow,
                    Download = true,
                    KeyId = null,
                    OrganizationId = OrganizationId,
                    OriginalConformedObjectId = subcontractVendorInsurancePolicies.Id,
                    OriginalSourceServiceId = null,
                    SubcontractSdbId = vpSubcontract.ServiceDbId,
                    Subcontract = vpSubcontract,
                    VendorInsurancePolicieSdbId = vpVendorInsurancePolicy.ServiceDbId,
                    VendorInsurancePolicy = vpVendorInsurancePolicy
                };
                // The row is only tracked by VpContext until the caller saves.
                VpContext.SubcontractVendorInsurancePolicies.Add(sdbModel);
            }
        }
    }
}
