/*
 * Holds two steps that carry subcontract compliance toward the Sage database.
 * ConformedSubcontractVendorCompliancesToSdb declares how conformed subcontract–compliance rows
 * map to Sage rows. It resolves the subcontract to its Sage commitment and the compliance to its
 * Sage compliance record, each through ServiceDbId.
 * ConformedSubcontractVendorComplianceToSubcontract works on Sage commitments directly and appends
 * one note line for each conformed insurance policy of the matching subcontract.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using SqlGenerator;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance
{
    public class ConformedSubcontractVendorCompliancesToSdb : ConformedToSdbBase<SubcontractVendorCompliances, SubcontractVendorCompliance>
    {
        public ConformedSubcontractVendorCompliancesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {

        }

        public ConformedSubcontractVendorCompliancesToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, Sage300CreContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        { }

        public override void DefineObjectRelationship()
        {
            // Rows without a subcontract are excluded, since without one the commitment join below
            // has nothing to match.
            SourceWhere(s => s.Subcontract != null);

            // Both join conditions require this mapper's OrganizationId, so link rows of other
            // organizations are not joined in.
            var subcontractJoin = LeftJoin<Subcontract>().On<SubcontractVendorCompliances>(SourceTable, (subcontract, subcontractVendorCompliances) => subcontractVendorCompliances.Organization_Id == OrganizationId && subcontract == subcontractVendorCompliances.Subcontract);
            var commitmentJoin = SdbTableFor<JcmMasterCommitmentTm>(subcontractJoin);
            SourceField(commitmentJoin, s => s.ServiceDbId).IsEqualTo(d => d.Commitment).IsUsedInChangeCompare();

            var vendorComplianceJoin = LeftJoin<Core.ConformedDbModels.VendorCompliances>().On<SubcontractVendorCompliances>(SourceTable, (vendorCompliances, subcontractVendorCompliance) => subcontractVendorCompliance.Organization_Id == OrganizationId && vendorCompliances.Id == subcontractVendorCompliance.VendorCompliances_Id);
            var vendorComplianceSdb = SdbTableFor<VendorCompliance>(vendorComplianceJoin);
            SourceField(vendorComplianceSdb, s => s.ServiceDbId).IsEqualTo(d => d.VendorComplianceSdbId).IsUsedInChangeCompare();

            
            SourceField(s => s.Number).IsEqualTo(d => d.Id).IsUsedInChangeCompare();
        }

    }

    public class ConformedSubcontractVendorComplianceToSubcontract
    {

        private AccountDbContext ConformedContext { get; set; }
        private Sage300CreContext SageContext { get; set; }
        private int OrganizationId { get; set; }

        public ConformedSubcontractVendorComplianceToSubcontract(int organizationId, AccountDbContext conformedContext,
            Sage300CreContext sageContext)
        {
            ConformedContext = conformedContext;
            SageContext = sageContext;
            OrganizationId = organizationId;
        }

        /// <summary>
        /// Takes commitments that have an InsuranceSetId and matches each to the first conformed
        /// subcontract whose OriginalSourceServiceId equals its ServiceDbId. The method never calls
        /// SaveChanges, so the appended notes stay pending in SageContext until the caller saves
        /// it.
        /// </summary>
        public async Task SyncComplianceNotesToSubcontract()
        {
            var sdbCommitments = await SageContext.Set<JcmMasterCommitmentTm>().Where(a => a.OrganizationId == OrganizationId && a.InsuranceSetId != null).ToListAsync();

            foreach (var sdbCommitment in sdbCommitments)
            {
                // If no subcontract matches, the commitment is skipped.
                var confSubcontract = await ConformedContext.Set<Subcontract>().Where(a => a.OriginalSourceServiceId == sdbCommitment.ServiceDbId).FirstOrDefaultAsync();
                if (confSubcontract == null)
                {
                    continue;
                }
                var confSubcontractId = confSubcontract.Id;

                var compliancies = await ConformedContext.Set<SubcontractVendorInsurancePolicies>().Where(a => a.Subcontract.Id == confSubcontractId).ToListAsync();
                
                foreach (var compliance in compliancies)
                {
                    // Example: PolicyLine "GL" and compliance "Yes" give "\nGL: Yes". The Contains
                    // check keeps a rerun from appending that line again, but a later "No" adds
                    // "\nGL: No" beside the old line. Null notes simply take the note, since null
                    // + string is the string.
                    string note = "\n" + compliance.PolicyLine + ": " + compliance.PolicyLineCompliance;
                    if (sdbCommitment.Commitment_Notes == null || !sdbCommitment.Commitment_Notes.Contains(note))
                    {
                        sdbCommitment.Commitment_Notes += note;
                    }
                }
            }
        }
    }
}
