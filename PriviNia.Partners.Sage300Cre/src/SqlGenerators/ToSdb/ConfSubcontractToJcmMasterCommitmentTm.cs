/*
 * Maps conformed subcontract rows onto commitment rows of the destination table by declaring joins
 * and column mappings for the shared base to generate SQL from. The constructor fixes the
 * insurance flag and the policy-line labels, and DefineObjectRelationship reads both while it
 * declares the vendor and project joins, the optional insurance joins, and each destination
 * column's source. When insurance sync is on, six aliases of the policy table, one per policy
 * line, each feed four columns, and a coverage join feeds the insurance set fields. The
 * subcontract number both identifies the row and fills the commitment column.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using SqlGenerator;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb {
    /// <summary>
    /// Source type is Subcontract and destination is JcmMasterCommitmentTm; SourceTable,
    /// OrganizationId and the join and field builders used below are inherited, since none are
    /// declared here.
    /// </summary>
    public class ConfSubcontractToJcmMasterCommitmentTm : ConformedToSdbBase<Subcontract, JcmMasterCommitmentTm> {
        /// <summary>
        /// Policy-line and compliance labels that the join conditions and Received cases compare
        /// against stored text; set once in the constructor and only read afterwards.
        /// </summary>
        private readonly InsuranceTypes _insuranceTypes;
        /// <summary>
        /// Gates every insurance join and mapping; it is false unless the options object exists and
        /// its subcontract policy setting is true.
        /// </summary>
        private readonly bool _syncInsurancePolicies;

        /// <summary>
        /// Both insuranceOptions and conformedContext may be null; a null insuranceOptions leaves
        /// insurance sync off and every label below at its default.
        /// </summary>
        public ConfSubcontractToJcmMasterCommitmentTm(int serviceId, int organizationId,
            SyncOptions syncOptions, InsuranceSyncOptions insuranceOptions = null,
            AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext) {
            _syncInsurancePolicies = insuranceOptions?.SubcontractInsurancePolicySyncOptions ?? false;
            // Each label falls back on its own, so a configured Custom1Name with no Custom2Name
            // yields that name and "Custom 2". WorkersComp, Automobile, GenLiability and Umbrella
            // are not assigned here and keep whatever InsuranceTypes itself gives them.
            _insuranceTypes = new InsuranceTypes {
                Custom1 = insuranceOptions?.CustomInsuranceNames?.Custom1Name ?? "Custom 1",
                Custom2 = insuranceOptions?.CustomInsuranceNames?.Custom2Name ?? "Custom 2",
                Compliant = insuranceOptions?.ComplianceString ?? "Compliant",
                Additional = insuranceOptions?.AdditionalString ?? "Additional"
            };
        }

        public override void DefineObjectRelationship() {
            // Left joins keep subcontracts that have no matching vendor or project; the Vendor and
            // Job columns then come from the null joined values.
            var vendorTable = LeftJoin<Vendor>().On<Subcontract>(SourceTable, (vendor, subcontract) => vendor.Id == subcontract.Vendor_Id);
            var projectTable = LeftJoin<Project>().On<Subcontract>(SourceTable, (project, subcontract) => project.Id == subcontract.Project_Id);
            // With the flag off, none of the insurance columns below are mapped, leaving only the
            // number, notes, vendor and job mappings at the end.
            if (_syncInsurancePolicies) {
                // Each policy line needs its own alias of the same table so that its Required,
                // Received, Policy and date columns read from that line alone. All six share the
                // organization, active and subcontract filters and differ only in the PolicyLine
                // label. These filters use the configured OrganizationId, not the subcontract's
                // own Organization_Id column.
                var workersCompPoliciesTable = LeftJoin<SubcontractVendorInsurancePolicies>()
                    .On<Subcontract>(SourceTable, (subVendInsPolicies, subcontract) =>
                        subVendInsPolicies.Organization_Id == OrganizationId &&
                        subVendInsPolicies.IsActive == true &&
                        subVendInsPolicies.Subcontract_Id == subcontract.Id &&
                        subVendInsPolicies.PolicyLine == _insuranceTypes.WorkersComp);
                var automobilePoliciesTable = LeftJoin<SubcontractVendorInsurancePolicies>()
                    .On<Subcontract>(SourceTable, (subVendInsPolicies, subcontract) =>
                        subVendInsPolicies.Organization_Id == OrganizationId &&
                        subVendInsPolicies.IsActive == true &&
                        subVendInsPolicies.Subcontract_Id == subcontract.Id &&
                        subVendInsPolicies.PolicyLine == _insuranceTypes.Automobile);
                var generalLiabilityPoliciesTable = LeftJoin<SubcontractVendorInsurancePolicies>()
                    .On<Subcontract>(SourceTable, (subVendInsPolicies, subcontract) =>
                        subVendInsPolicies.Organization_Id == OrganizationId &&
                        subVendInsPolicies.IsActive == true &&
                        subVendInsPolicies.Subcontract_Id == subcontract.Id &&
                        subVendInsPolicies.PolicyLine == _insuranceTypes.GenLiability);
                var umbrellaPoliciesTable = LeftJoin<SubcontractVendorInsurancePolicies>()
                    .On<Subcontract>(SourceTable, (subVendInsPolicies, subcontract) =>
                        subVendInsPolicies.Organization_Id == OrganizationId &&
                        subVendInsPolicies.IsActive == true &&
                        subVendInsPolicies.Subcontract_Id == subcontract.Id &&
                        subVendInsPolicies.PolicyLine == _insuranceTypes.Umbrella);
                var custom1PoliciesTable = LeftJoin<SubcontractVendorInsurancePolicies>()
                    .On<Subcontract>(SourceTable, (subVendInsPolicies, subcontract) =>
                        subVendInsPolicies.Organization_Id == OrganizationId &&
                        subVendInsPolicies.IsActive == true &&
                        subVendInsPolicies.Subcontract_Id == subcontract.Id &&
                        subVendInsPolicies.PolicyLine == _insuranceTypes.Custom1);
                var custom2PoliciesTable = LeftJoin<SubcontractVendorInsurancePolicies>()
                    .On<Subcontract>(SourceTable, (subVendInsPolicies, subcontract) =>
                        subVendInsPolicies.Organization_Id == OrganizationId &&
                        subVendInsPolicies.IsActive == true &&
                        subVendInsPolicies.Subcontract_Id == subcontract.Id &&
                        subVendInsPolicies.PolicyLine == _insuranceTypes.Custom2);

                // Unlike the policy joins, this one matches on the subcontract's own organization
                // column, and a null coverage id gives no coverage row rather than a match on
                // null.
                var insuranceCoverageTable = LeftJoin<VendorInsuranceCoverages>()
                    .On<Subcontract>(SourceTable, (vendorInsuranceCoverages, subcontract) =>
                        vendorInsuranceCoverages.Organization_Id == subcontract.Organization_Id &&
                        subcontract.VendorInsuranceCoverages_Id != null &&
                        vendorInsuranceCoverages.Id == subcontract.VendorInsuranceCoverages_Id);
                // Wraps the coverage join as a VendorInsuranceCoverage table, which is the form
                // the two SourceField mappings at the end read ServiceDbId and Name from.
                var insuranceTable = SdbTableFor<VendorInsuranceCoverage>(insuranceCoverageTable);

                // Writes 1 only when a joined workers' comp policy has IsRequired true; when
                // IsRequired is false or null, or no active policy joined, the case falls through
                // to 0.
                DestinationField(d => d.Workers_Comp_Required)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(workersCompPoliciesTable, s => s.IsRequired == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                // Received accepts either a compliance text equal to the Compliant label or the
                // additional flag. With default labels, PolicyLineCompliance "Compliant" and
                // IsAdditional false gives 1, any other compliance text with IsAdditional true
                // also gives 1, and neither gives 0.
                DestinationField(d => d.Workers_Comp_Received)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(workersCompPoliciesTable,
                        s => s.PolicyLineCompliance == _insuranceTypes.Compliant || s.IsAdditional == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                // Null and empty policy numbers both become an empty string, so the destination
                // gets empty text rather than null for this column.
                DestinationField(d => d.Workers_Comp_Policy)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(workersCompPoliciesTable,
                        s => string.IsNullOrEmpty(s.PolicyNumber)).Then(string.Empty)
                    .Else(workersCompPoliciesTable, s => s.PolicyNumber)
                    .IsUsedInChangeCompare();
                // The expiration date copies straight across with no case, so it stays null when
                // the subcontract has no active policy on this line.
                SourceField(workersCompPoliciesTable, s => s.ExpirationDate)
                    .IsEqualTo(d => d.Workers_Comp_Exp_Date)
                    .IsUsedInChangeCompare();

                // Automobile repeats the workers' comp pattern over its own alias; keeping all
                // four columns on the same alias is what ties them to the same policy row.
                DestinationField(d => d.Automobile_Required)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(automobilePoliciesTable, s => s.IsRequired == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Automobile_Received)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(automobilePoliciesTable,
                        s => s.PolicyLineCompliance == _insuranceTypes.Compliant || s.IsAdditional == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Automobile_Policy)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(automobilePoliciesTable,
                        s => string.IsNullOrEmpty(s.PolicyNumber)).Then(string.Empty)
                    .Else(automobilePoliciesTable, s => s.PolicyNumber)
                    .IsUsedInChangeCompare();
                SourceField(automobilePoliciesTable, s => s.ExpirationDate)
                    .IsEqualTo(d => d.Automobile_Exp_Date)
                    .IsUsedInChangeCompare();

                // General liability follows the same four-column pattern; its policy column is
                // named General_Liability_Policy while its other columns use the Gen_Liability
                // prefix.
                DestinationField(d => d.Gen_Liability_Required)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(generalLiabilityPoliciesTable, s => s.IsRequired == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Gen_Liability_Received)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(generalLiabilityPoliciesTable,
                        s => s.PolicyLineCompliance == _insuranceTypes.Compliant || s.IsAdditional == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.General_Liability_Policy)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(generalLiabilityPoliciesTable,
                        s => string.IsNullOrEmpty(s.PolicyNumber)).Then(string.Empty)
                    .Else(generalLiabilityPoliciesTable, s => s.PolicyNumber)
                    .IsUsedInChangeCompare();
                SourceField(generalLiabilityPoliciesTable, s => s.ExpirationDate)
                    .IsEqualTo(d => d.Gen_Liability_Exp_Date)
                    .IsUsedInChangeCompare();

                // Umbrella uses the same pattern; its date goes to Umbrella_Expiration_Date rather
                // than an _Exp_Date column.
                DestinationField(d => d.Umbrella_Required)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(umbrellaPoliciesTable, s => s.IsRequired == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Umbrella_Received)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(umbrellaPoliciesTable,
                        s => s.PolicyLineCompliance == _insuranceTypes.Compliant || s.IsAdditional == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Umbrella_Policy)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(umbrellaPoliciesTable,
                        s => string.IsNullOrEmpty(s.PolicyNumber)).Then(string.Empty)
                    .Else(umbrellaPoliciesTable, s => s.PolicyNumber)
                    .IsUsedInChangeCompare();
                SourceField(umbrellaPoliciesTable, s => s.ExpirationDate)
                    .IsEqualTo(d => d.Umbrella_Expiration_Date)
                    .IsUsedInChangeCompare();

                // The custom lines match on the configurable Custom1 and Custom2 labels, so
                // renaming a label in the options changes which stored policy lines feed these
                // columns.
                DestinationField(d => d.Custom_1_Required)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(custom1PoliciesTable, s => s.IsRequired == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Custom_1_Received)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(custom1PoliciesTable,
                        s => s.PolicyLineCompliance == _insuranceTypes.Compliant || s.IsAdditional == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Custom_1_Policy)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(custom1PoliciesTable,
                        s => string.IsNullOrEmpty(s.PolicyNumber)).Then(string.Empty)
                    .Else(custom1PoliciesTable, s => s.PolicyNumber)
                    .IsUsedInChangeCompare();
                SourceField(custom1PoliciesTable, s => s.ExpirationDate)
                    .IsEqualTo(d => d.Custom_1_Expiration_Date)
                    .IsUsedInChangeCompare();

                // Custom 2 mirrors Custom 1, reading its own alias filtered by the Custom2 label.
                DestinationField(d => d.Custom_2_Required)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(custom2PoliciesTable, s => s.IsRequired == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Custom_2_Received)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(custom2PoliciesTable,
                        s => s.PolicyLineCompliance == _insuranceTypes.Compliant || s.IsAdditional == true).Then(1)
                    .Else(0)
                    .IsUsedInChangeCompare();
                DestinationField(d => d.Custom_2_Policy)
                    .Case()
                    .When<SubcontractVendorInsurancePolicies>(custom2PoliciesTable,
                        s => string.IsNullOrEmpty(s.PolicyNumber)).Then(string.Empty)
                    .Else(custom2PoliciesTable, s => s.PolicyNumber)
                    .IsUsedInChangeCompare();
                SourceField(custom2PoliciesTable, s => s.ExpirationDate)
                    .IsEqualTo(d => d.Custom_2_Expiration_Date)
                    .IsUsedInChangeCompare();

                // Both coverage fields come out null when the subcontract has no coverage id or
                // its coverage row belongs to another organization.
                SourceField(insuranceTable, s => s.ServiceDbId)
                    .IsEqualTo(d => d.VendorInsuranceCoverageSdbId)
                    .IsUsedInChangeCompare();
                // The coverage name, not its id, fills InsuranceSetId, so the destination
                // identifies the insurance set by name.
                SourceField(insuranceTable, s => s.Name)
                    .IsEqualTo(d => d.InsuranceSetId)
                    .IsUsedInChangeCompare();
            }
            
            // The number is mapped twice: here as ordinary commitment text that takes part in
            // change comparison, and next as the row key.
            SourceField(s => s.Number)
                .IsEqualTo(d => d.Commitment)
                .IsUsedInChangeCompare();
            // Destination rows are paired with subcontracts by this number under Normal equality
            // and case settings, so changing a subcontract's number changes which destination row
            // it pairs with instead of editing the old one.
            SourceField(s => s.Number)
                .IsEqualTo(d => d.Id)
                .IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);
            SourceField(s => s.Notes)
                .IsEqualTo(d => d.Commitment_Notes)
                .IsUsedInChangeCompare();
            // The vendor's number, not its id, fills the Vendor column, and a subcontract with no
            // joined vendor gives a null value here.
            SourceField(vendorTable, s => s.Number)
                .IsEqualTo(d => d.Vendor)
                .IsUsedInChangeCompare();
            // Likewise the project's number fills Job, null when no project row joined.
            SourceField(projectTable, s => s.Number)
                .IsEqualTo(d => d.Job)
                .IsUsedInChangeCompare();
        }
    }
}
