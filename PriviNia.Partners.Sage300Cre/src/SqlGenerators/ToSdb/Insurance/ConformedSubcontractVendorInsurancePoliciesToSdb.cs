/*
 * Declares how each conformed subcontract–insurance-policy row maps to a Sage insurance-policy
 * row. The subcontract is resolved to its Sage commitment and the vendor policy to its Sage policy
 * record, each through ServiceDbId. The policy line, its compliance and the number are copied, and
 * every mapped field is marked for change comparison.
 */
using System.Data.Entity;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using SqlGenerator;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance
{
    public class ConformedSubcontractVendorInsurancePoliciesToSdb : ConformedToSdbBase<SubcontractVendorInsurancePolicies, SubcontractVendorInsurancePolicy>
    {
        public ConformedSubcontractVendorInsurancePoliciesToSdb(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        { }

        public ConformedSubcontractVendorInsurancePoliciesToSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, Sage300CreContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {}

        public override void DefineObjectRelationship()
        {
            // Unlike the compliance mapper, this join matches on the Subcontract_Id key column
            // rather than the navigation property. Both joins here also require OrganizationId.
            var subcontractJoin = LeftJoin<Subcontract>().On<SubcontractVendorInsurancePolicies>(SourceTable, (subcontract, subcontractVendorCompliances) => subcontractVendorCompliances.Organization_Id == OrganizationId && subcontract.Id == subcontractVendorCompliances.Subcontract_Id);
            var commitmentJoin = SdbTableFor<JcmMasterCommitmentTm>(subcontractJoin);
            SourceField(commitmentJoin, s => s.ServiceDbId).IsEqualTo(d => d.Commitment).IsUsedInChangeCompare();

            var vendorCompliancesJoin = LeftJoin<VendorInsurancePolicies>().On<SubcontractVendorInsurancePolicies>(SourceTable, (vendorInsPolicies, subcontractVendorCompliance) => subcontractVendorCompliance.Organization_Id == OrganizationId && vendorInsPolicies.Id == subcontractVendorCompliance.VendorInsurancePolicies_Id);
            var vendorCompliancesSdb = SdbTableFor<VendorInsurancePolicy>(vendorCompliancesJoin);
            SourceField(vendorCompliancesSdb, s => s.ServiceDbId).IsEqualTo(d => d.VendorInsurancePolicySdbId).IsUsedInChangeCompare();

            // PolicyLine and PolicyLineCompliance are the same two conformed values that
            // SyncComplianceNotesToSubcontract formats into commitment notes.
            SourceField(s => s.PolicyLineCompliance).IsEqualTo(d => d.PolicyLineCompliance).IsUsedInChangeCompare();
            SourceField(s => s.PolicyLine).IsEqualTo(d => d.PolicyLine).IsUsedInChangeCompare();
            // Conformed Number becomes the Sage Id.
            SourceField(s => s.Number).IsEqualTo(d => d.Id).IsUsedInChangeCompare();
        }

    }
}
