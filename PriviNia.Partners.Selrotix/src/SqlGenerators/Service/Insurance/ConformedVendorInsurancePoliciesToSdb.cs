/*
 * Maps conformed vendor insurance policies to the destination VendorInsurancePolicy model. Vendor
 * and coverage references are translated: each is left-joined from the policy's conformed foreign
 * key to the conformed row, then to that row's destination copy, whose ServiceDbId becomes the
 * destination foreign key. Policy number, provider, dates, expired flag, amount and notes copy
 * straight across, and every pair is flagged for change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.Insurance
{
    public class ConformedVendorInsurancePoliciesToSdb : ViewpointConformedToSdbRelationship<PriviNia.Core.ConformedDbModels.VendorInsurancePolicies, PriviNia.Partners.Selrotix.Models.VendorInsurancePolicy>
    {
        public ConformedVendorInsurancePoliciesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public ConformedVendorInsurancePoliciesToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // Matching on Vendor_Id with a left join keeps policies whose vendor has no conformed
            // row.
            var vendorJoin = LeftJoin<PriviNia.Core.ConformedDbModels.Vendor>().On(SourceTable, (vendor, vendorInsurancePolicies) => vendor.Id == vendorInsurancePolicies.Vendor_Id);
            var sdbVendor = SdbTableFor<PriviNia.Partners.Selrotix.Models.Vendor>(vendorJoin);
            // Destination Vendor_Id holds the destination vendor's ServiceDbId, not the conformed
            // vendor Id.
            SourceField(sdbVendor, a => a.ServiceDbId)
                .IsEqualTo(b => b.Vendor_Id)
                .IsUsedInChangeCompare();

            SourceField(a => a.PolicyNumber)
                .IsEqualTo(b => b.PolicyNumber)
                .IsUsedInChangeCompare();

            // Coverage follows the same pattern: the conformed InsuranceCoverage_Id is joined to
            // the coverage Id, and the destination coverage's ServiceDbId is written to
            // InsuranceCoverage_Id.
            var cvgJoin = LeftJoin<VendorInsuranceCoverages>().On(SourceTable, (vendorInsuranceCoverages, vendorInsurancePolicies) => vendorInsuranceCoverages.Id == vendorInsurancePolicies.InsuranceCoverage_Id);
            var sdbCvg = SdbTableFor<PriviNia.Partners.Selrotix.Models.VendorInsuranceCoverage>(cvgJoin);
            SourceField(sdbCvg, a => a.ServiceDbId)
                .IsEqualTo(b => b.InsuranceCoverage_Id)
                .IsUsedInChangeCompare();

            SourceField(a => a.Provider)
                .IsEqualTo(b => b.Provider)
                .IsUsedInChangeCompare();

            SourceField(a => a.EffectiveDate)
                .IsEqualTo(b => b.EffectiveDate)
                .IsUsedInChangeCompare();

            SourceField(a => a.ExpirationDate)
                .IsEqualTo(b => b.ExpirationDate)
                .IsUsedInChangeCompare();

            SourceField(a => a.Expired)
                .IsEqualTo(b => b.Expired)
                .IsUsedInChangeCompare();

            SourceField(a => a.Amount)
                .IsEqualTo(b => b.Amount)
                .IsUsedInChangeCompare();

            SourceField(a => a.Notes)
                .IsEqualTo(b => b.Notes)
                .IsUsedInChangeCompare();
        }
    }
}
