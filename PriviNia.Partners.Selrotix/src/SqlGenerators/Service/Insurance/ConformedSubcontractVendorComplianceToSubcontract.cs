/*
 * Copies compliance notes from the conformed database onto the subcontracts held in VpContext, for
 * one organization. SyncComplianceNotesToSubcontract loads that organization's Sdb subcontracts,
 * then follows a chain of lookups for each one: conformed subcontract, then its
 * subcontract-vendor-compliance link, then the linked vendor compliance. It writes that
 * compliance's Note into the subcontract's Notes. If any lookup finds nothing, the subcontract is
 * skipped and its Notes stay as they were. Only tracked entities are changed and nothing is saved
 * here, so the caller must save VpContext for the notes to persist.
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
    public class ConformedSubcontractVendorComplianceToSubcontract
    {
        AccountDbContext ConformedContext { get; set; }
        ViewpointContext VpContext { get; set; }
        int OrganizationId { get; set; }

        public ConformedSubcontractVendorComplianceToSubcontract(int organizationId, AccountDbContext conformedContext, ViewpointContext vpContext)
        {
            ConformedContext = conformedContext;
            VpContext = vpContext;
            OrganizationId = organizationId;
        }

        public async Task SyncComplianceNotesToSubcontract()
        {
            // Subcontracts whose InsuranceSetId is null are never touched.
            var surcontracts = await VpContext.Set<SdbSubcontract>().Where(a => a.OrganizationId == OrganizationId && a.InsuranceSetId != null).ToListAsync();

            foreach (var sdbSubcontract in surcontracts)
            {
                // The Sdb ServiceDbId is matched against the conformed OriginalSourceServiceId to
                // find the conformed counterpart.
                var confSubcontract = await ConformedContext.Set<ConformedSubcontract>().Where(a => a.OriginalSourceServiceId == sdbSubcontract.ServiceDbId).FirstOrDefaultAsync();
                if (confSubcontract == null)
                {
                    continue;
                }
                var confSubcontractId = confSubcontract.Id;
                // Only the first link returned is used, so a subcontract linked to several
                // compliances receives just one note.
                var subcontractVendorCompliances = await ConformedContext.Set<SubcontractVendorCompliances>().Where(a => a.Subcontract.Id == confSubcontractId).FirstOrDefaultAsync();
                if (subcontractVendorCompliances == null)
                {
                    continue;
                }
                var confVendorCompliances = await ConformedContext.Set<VendorCompliances>().Where(a => a.Id == subcontractVendorCompliances.VendorCompliances_Id).FirstOrDefaultAsync();
                if (confVendorCompliances == null)
                {
                    continue;
                }
                sdbSubcontract.Notes = confVendorCompliances.Note;
            }
        }
    }
}
