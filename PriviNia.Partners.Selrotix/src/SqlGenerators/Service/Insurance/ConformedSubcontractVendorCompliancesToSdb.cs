/*
 * Creates Sdb subcontract-vendor-compliance link rows from the conformed links of one
 * organization. SyncSubcontractVendorCompliance reads every conformed SubcontractVendorCompliances
 * row for the organization and resolves both of its ends, the subcontract and the vendor
 * compliance. Each end is found first in the conformed database by the link's ids. It is then
 * mapped to its VpContext row by matching the conformed OriginalSourceObjectId against the Sdb
 * ServiceDbId. A new link entity is added for each pair where all four lookups succeed. Entities
 * are only added to VpContext, and saving is left to the caller.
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
    public class ConformedSubcontractVendorCompliancesToSdb
    {
        AccountDbContext ConformedContext { get; set; }
        ViewpointContext VpContext { get; set; }
        int OrganizationId { get; set; }

        public ConformedSubcontractVendorCompliancesToSdb(int organizationId, AccountDbContext conformedContext, ViewpointContext vpContext)
        {
            ConformedContext = conformedContext;
            VpContext = vpContext;
            OrganizationId = organizationId;
        }

        public async Task SyncSubcontractVendorCompliance()
        {
            var conformedSubcontractVC = await ConformedContext.Set<SubcontractVendorCompliances>().Where(a => a.Organization_Id == OrganizationId).ToListAsync();

            foreach (var subcontractVendorCompliances in conformedSubcontractVC)
            {
                var confSubcontract = await ConformedContext.Set<ConformedSubcontract>().Where(a => a.Id == subcontractVendorCompliances.Subcontract_Id).FirstOrDefaultAsync();
                if (confSubcontract == null)
                    continue;
                // A conformed row joins to the Sdb row whose ServiceDbId holds the same value as
                // its OriginalSourceObjectId.
                var vpSubcontract = await VpContext.Set<SdbSubcontract>().Where(a => a.ServiceDbId == confSubcontract.OriginalSourceObjectId).FirstOrDefaultAsync();
                if (vpSubcontract == null)
                    continue;

                var confVendorCompliances = await ConformedContext.Set<VendorCompliances>().Where(a => a.Id == subcontractVendorCompliances.VendorCompliances_Id).FirstOrDefaultAsync();
                if (confVendorCompliances == null)
                    continue;
                var vpVendorCompliances = await VpContext.Set<VendorCompliance>().Where(a => a.ServiceDbId == confVendorCompliances.OriginalSourceObjectId).FirstOrDefaultAsync();
                if (vpVendorCompliances == null)
                    continue;

                // A new entity is built on every pass, and no existing Sdb link is looked up
                // first. OriginalConformedObjectId records the conformed link id. Both the Sdb
                // foreign-key ids and the navigation properties point at the resolved Sdb rows.
                var sdbModel = new SubcontractVendorCompliance()
                {

                    CreatedUtc = DateTime.UtcNow,
                    ModifiedUtc = DateTime.UtcNow,
                    Download = true,
                    KeyId = null,
                    OrganizationId = OrganizationId,
                    OriginalConformedObjectId = subcontractVendorCompliances.Id,
                    OriginalSourceServiceId = null,
                    SubcontractSdbId = vpSubcontract.ServiceDbId,
                    Subcontract = vpSubcontract,
                    VendorComplianceSdbId = vpVendorCompliances.ServiceDbId,
                    VendorCompliance = vpVendorCompliances
                };
                // Adding to the set only tracks the row; it reaches the database when the caller
                // saves VpContext.
                VpContext.SubcontractVendorCompliances.Add(sdbModel);
            }
        }
    }
}
