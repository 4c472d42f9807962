/*
 * Writes conformed vendor insurance policies back into the Sage 300 CRE service database as
 * VendorInsurancePolicy rows, the reverse of the ToConformed generators. Simple policy columns are
 * copied under matching names. The two references are translated from conformed Ids into Sdb ids.
 * The vendor goes through a chain of two left joins ending at the source ApmMasterVendorTm row,
 * and the coverage goes through a left join followed by SdbTableFor. Each mapping is marked with
 * IsUsedInChangeCompare.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using SqlGenerator;
using System.Linq;
using PriviNia.Core.ConformedDbModels;


namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance
{
    public class ConformedVendorInsurancePoliciesToSdb : ConformedToSdbBase<VendorInsurancePolicies, VendorInsurancePolicy>
    {
        /// <summary>
        /// Without a conformedContext the base opens its own.
        /// </summary>
        public ConformedVendorInsurancePoliciesToSdb(int serviceId, int organizationId,
            SyncOptions syncOptions,
            AccountDbContext conformedContext = null) :
            base(serviceId, organizationId, syncOptions, conformedContext)

        {

        }

        /// <summary>
        /// Overload for callers that already hold an execution context, a table provider and both
        /// database contexts. All four are passed straight to the base.
        /// </summary>
        public ConformedVendorInsurancePoliciesToSdb(
            ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider,
            AccountDbContext conformedContext,
            Sage300CreContext sdbContext) :
            base(executionContext, tableProvider, conformedContext, sdbContext)
        { }

        public override void DefineObjectRelationship()
        {

            // First hop: the policy's Vendor_Id is matched to the conformed Vendor Id.
            var vendorJoin = this.LeftJoin<Vendor>().On<VendorInsurancePolicies>(
                this.SourceTable, (vendor, vendorInsurancePolicies) => vendor.Id == vendorInsurancePolicies.Vendor_Id);
            // The second hop is built on vendorJoin, so it must come after it. The conformed
            // Vendor is matched to the source vendor row by organization and by comparing
            // apmVendor.Vendor with the conformed Number, and that row's ServiceDbId becomes
            // VendorSdbId.
            var vendorSdb = this.LeftJoin<Sage300Cre.Models.Timberline.ApmMasterVendorTm>().On<Vendor>(
                vendorJoin, (apmVendor, vendor) => apmVendor.OrganizationId == vendor.Organization_Id && apmVendor.Vendor == vendor.Number);
            this.SourceField<Sage300Cre.Models.Timberline.ApmMasterVendorTm>(vendorSdb, a => a.ServiceDbId)
                .IsEqualTo(b => b.VendorSdbId)
                    .IsUsedInChangeCompare();

            this.SourceField(a => a.PolicyNumber).IsEqualTo(b => b.PolicyNumber)
                .IsUsedInChangeCompare();

            // The conformed coverage is found through InsuranceCoverage_Id. SdbTableFor then
            // reaches the Sdb VendorInsuranceCoverage behind it, and its ServiceDbId fills
            // InsuranceCoverageSdbId. Sage300CreCommitmentToSubcontract joins coverages on that
            // same ServiceDbId column.
            var vendorInsuranceCoveragesJoin = this.LeftJoin<VendorInsuranceCoverages>().On<VendorInsurancePolicies>(
                this.SourceTable, (vendorInsuranceCoverages, vendorInsurancePolicies) => vendorInsuranceCoverages.Id == vendorInsurancePolicies.InsuranceCoverage_Id);

            var vendorInsuranceCoveragesSdb = this.SdbTableFor<VendorInsuranceCoverage>(vendorInsuranceCoveragesJoin);
            this.SourceField<VendorInsuranceCoverage>(vendorInsuranceCoveragesSdb, a => a.ServiceDbId)
                .IsEqualTo(b => b.InsuranceCoverageSdbId)
                    .IsUsedInChangeCompare();

            this.SourceField(a => a.Provider).IsEqualTo(b => b.Provider)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.EffectiveDate).IsEqualTo(b => b.EffectiveDate)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.ExpirationDate).IsEqualTo(b => b.ExpirationDate)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Expired).IsEqualTo(b => b.Expired)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Amount).IsEqualTo(b => b.Amount)
                .IsUsedInChangeCompare();

            this.SourceField(a => a.Notes).IsEqualTo(b => b.Notes)
                .IsUsedInChangeCompare();

            // PolicyLine and PolicyLineCompliance have the same names in both models and are
            // copied unchanged.
            this.SourceField(s => s.PolicyLine)
                .IsEqualTo(d => d.PolicyLine).IsUsedInChangeCompare();

            this.SourceField(s => s.PolicyLineCompliance)
                .IsEqualTo(d => d.PolicyLineCompliance).IsUsedInChangeCompare();

            // The conformed Number, not the conformed Id, is written into the Sdb Id.
            this.SourceField(s => s.Number).IsEqualTo(d => d.Id)
                .IsUsedInChangeCompare();

        }
    }

    public class ConfVendInsCvgSetsVendInsCvgsToSdb
    {
        public ConfVendInsCvgSetsVendInsCvgsToSdb()
        {

        }
    }
}
