/*
 * Maps each conformed subcontract onto one commitment CSV record, drawing on its vendor, its
 * master commitment and six insurance policy lines. DefineObjectRelationship declares the left
 * joins first and then the field mappings that read from them; most mapped fields also feed the
 * change comparison. After records are upserted, AfterUpsertAsync fills two insurance summary
 * fields by querying every policy of each subcontract, then saves once. The insurance label
 * strings are set once in the constructor and shared by the join conditions, the compliance cases
 * and the post-upsert summary.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Models.FlatFile;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System.Data.Entity;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb
{
    #region Commitments
    /// <summary>
    /// Source is the conformed Subcontract and destination is CommitmentCsv; joins, field mappings
    /// and the post-upsert step all read the same _insuranceTypes labels.
    /// </summary>
    public class ConfSubContractToSdbCommitmentCsv : ConformedToSdbRelationship<Subcontract, CommitmentCsv>
    {
        /// <summary>
        /// Label strings used to match a policy row's PolicyLine and PolicyLineCompliance values;
        /// assigned only in the constructor.
        /// </summary>
        private readonly InsuranceTypes _insuranceTypes;

        /// <summary>
        /// Each custom label falls back to a literal default when the options, the nested names or
        /// that single value is null, e.g. a null ComplianceString gives "Compliant". WorkersComp,
        /// Automobile, GenLiability and Umbrella are not assigned here, so they keep whatever the
        /// new InsuranceTypes object holds.
        /// </summary>
        public ConfSubContractToSdbCommitmentCsv(int serviceId, int organizationId, SyncOptions syncOptions, InsuranceSyncOptions insuranceOptions = null) :
            base(serviceId, organizationId, syncOptions)
        {
            _insuranceTypes = new InsuranceTypes
            {
                Custom1 = insuranceOptions?.CustomInsuranceNames?.Custom1Name ?? "Custom 1",
                Custom2 = insuranceOptions?.CustomInsuranceNames?.Custom2Name ?? "Custom 2",
                Compliant = insuranceOptions?.ComplianceString ?? "Compliant",
                Additional = insuranceOptions?.AdditionalString ?? "Additional"
            };
        }

        public override void DefineObjectRelationship()
        {
            #region Table Joins
            // Six left joins on the same policy table, one per policy line, each scoped to the
            // organization and subcontract. Because they are left joins, a subcontract that lacks
            // a given policy line still yields a row, and that line's joined columns are empty.
            var insuranceLeftJoinWl = LeftJoin<SubcontractVendorInsurancePolicies>().On<Subcontract>(SourceTable, (subVendIndPolicies, subcontract) =>
                subVendIndPolicies.Organization_Id == OrganizationId && 
                subVendIndPolicies.Subcontract_Id == subcontract.Id &&
                subVendIndPolicies.PolicyLine == _insuranceTypes.WorkersComp
                );
            var insuranceLeftJoinAutomobile = LeftJoin<SubcontractVendorInsurancePolicies>().On<Subcontract>(SourceTable, (subVendIndPolicies, subcontract) =>
                subVendIndPolicies.Organization_Id == OrganizationId &&
                subVendIndPolicies.Subcontract_Id == subcontract.Id &&
                subVendIndPolicies.PolicyLine == _insuranceTypes.Automobile
                );
            var insuranceLeftJoinGl = LeftJoin<SubcontractVendorInsurancePolicies>().On<Subcontract>(SourceTable, (subVendIndPolicies, subcontract) =>
                subVendIndPolicies.Organization_Id == OrganizationId &&
                subVendIndPolicies.Subcontract_Id == subcontract.Id &&
                subVendIndPolicies.PolicyLine == _insuranceTypes.GenLiability
                );
            var insuranceLeftJoinUmbrella = LeftJoin<SubcontractVendorInsurancePolicies>().On<Subcontract>(SourceTable, (subVendIndPolicies, subcontract) =>
                subVendIndPolicies.Organization_Id == OrganizationId &&
                subVendIndPolicies.Subcontract_Id == subcontract.Id &&
                subVendIndPolicies.PolicyLine == _insuranceTypes.Umbrella
                );
            var insuranceLeftJoinCustom1 = LeftJoin<SubcontractVendorInsurancePolicies>().On<Subcontract>(SourceTable, (subVendIndPolicies, subcontract) =>
                subVendIndPolicies.Organization_Id == OrganizationId &&
                subVendIndPolicies.Subcontract_Id == subcontract.Id &&
                subVendIndPolicies.PolicyLine == _insuranceTypes.Custom1
                );
            var insuranceLeftJoinCustom2 = LeftJoin<SubcontractVendorInsurancePolicies>().On<Subcontract>(SourceTable, (subVendIndPolicies, subcontract) =>
                subVendIndPolicies.Organization_Id == OrganizationId &&
                subVendIndPolicies.Subcontract_Id == subcontract.Id &&
                subVendIndPolicies.PolicyLine == _insuranceTypes.Custom2
                );

            // Supplies the vendor Number for VendorId; the join is scoped to the organization so
            // vendor ids from other organizations cannot match.
            var leftJoinCommitments = LeftJoin<Vendor>().On<Subcontract>(SourceTable, (vendor, subcontract) =>
                    vendor.Organization_Id == OrganizationId &&
                    vendor.Id == subcontract.Vendor_Id
                );

            // The master commitment Id is a string, so the subcontract Id is converted before
            // comparing; this join is used only for the Description fallback.
            var leftJoinJcmCommitments = LeftJoin<JcmMasterCommitmentTm>().On<Subcontract>(SourceTable, (commitment, subcontract) =>
                 commitment.Id == subcontract.Id.ToString() && commitment.OrganizationId == subcontract.Organization_Id);

            #endregion

            #region Setup Fields

            DestinationField(d => d.RecordId, true)
                .TransformsDirectlyTo("C");

            // The trimmed Number feeds both CommitmentId and Id, so the two destination columns
            // always carry the same value.
            SourceField(s => s.Number.Trim()).IsEqualTo(d => d.CommitmentId).IsUsedInChangeCompare();

            SourceField(s => s.Number.Trim())
                .IsEqualTo(d => d.Id).IsUsedInChangeCompare();

            DestinationField(d => d.CommitmentType, true)
                .TransformsDirectlyTo(1);

            // A null subcontract Description falls back to the master commitment's Description,
            // which is itself empty when no master commitment matches; a non-null description,
            // even a blank one, is kept.
            DestinationField(d => d.Description, true)
                .Case(casewhen => casewhen.When<Subcontract>(SourceTable, s => s.Description == null)
                        .Then<JcmMasterCommitmentTm>(leftJoinJcmCommitments, s => s.Description)
                        .Else(SourceTable, s => s.Description)).IsUsedInChangeCompare();

            SourceField(leftJoinCommitments, s => s.Number).IsEqualTo(d => d.VendorId).IsUsedInChangeCompare();

            SourceField(s => s.RetainagePercent).IsEqualTo(d => d.RetainagePercent).IsUsedInChangeCompare();

            DestinationField(d => d.CommittedToJc, true)
                .TransformsDirectlyTo(false);//deprecated

            DestinationField(d => d.Closed, true)
                .TransformsDirectlyTo(false);//deprecated

            DestinationField(d => d.Printed, true)
                .TransformsDirectlyTo(false);//deprecated

            // Builds a CSV-quoted field: inner quotes are doubled and line breaks become "; ". The
            // order matters: "\r\n" is replaced before "\n" and "\r", so a CRLF turns into one ";
            // " rather than two. Example: a "b" CRLF c becomes "a ""b""; c" including the outer
            // quotes.
            SourceField(s => "\"" + s.Inclusions.Replace("\"", "\"\"").Replace("\r\n", "; ").Replace("\n", "; ").Replace("\r", "; ") + "\"")
                .IsEqualTo(d => d.ScopeOfWork).IsUsedInChangeCompare();

            SourceField(s => s.StartDate)
                .IsEqualTo(d => d.ScheduledStart).IsUsedInChangeCompare();

            SourceField(s => s.EndDate)
                .IsEqualTo(d => d.SchedCompletion).IsUsedInChangeCompare();

            // Required is 1 only when a workers' comp row was joined and its compliance value is
            // not the Additional label; a row marked Additional therefore gives 0.
            DestinationField(d => d.WorkersCompRequired, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinWl, s =>
                 s != null && s.PolicyLineCompliance != _insuranceTypes.Additional
                )
                    .Then(1)
                    .Else(0)).IsUsedInChangeCompare();


            // Received is true for either the Compliant or the Additional label, so a policy
            // marked Additional counts as received while its Required value above is 0.
            DestinationField(d => d.WorkersCompReceived, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinWl, s =>
                 s.PolicyLineCompliance == _insuranceTypes.Compliant || s.PolicyLineCompliance == _insuranceTypes.Additional
                )
                    .Then(true)
                    .Else(false)).IsUsedInChangeCompare(); ;

            // Policy number and expiration come straight from the joined row, so both are empty
            // when the subcontract has no policy on this line.
            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinWl, s => s.PolicyNumber)
                .IsEqualTo(d => d.WorkersCompPolicy).IsUsedInChangeCompare();

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinWl, s => s.ExpirationDate)
                .IsEqualTo(d => d.WorkersCompExpiration).IsUsedInChangeCompare();

            // Same Required, Received, policy and expiration pattern as workers' comp, applied to
            // the automobile join.
            DestinationField(d => d.AutoRequired, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinAutomobile, s =>
                 s != null && s.PolicyLineCompliance != _insuranceTypes.Additional
                )
                    .Then(1)
                    .Else(0)).IsUsedInChangeCompare();

            DestinationField(d => d.AutoReceived, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinAutomobile, s =>
                 s.PolicyLineCompliance == _insuranceTypes.Compliant || s.PolicyLineCompliance == _insuranceTypes.Additional
                )
                    .Then(true)
                    .Else(false)).IsUsedInChangeCompare(); ;

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinAutomobile, s => s.PolicyNumber)
                .IsEqualTo(d => d.AutoPolicy).IsUsedInChangeCompare();

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinAutomobile, s => s.ExpirationDate)
                .IsEqualTo(d => d.AutoExpiration).IsUsedInChangeCompare();

            // Same pattern again, applied to the general liability join.
            DestinationField(d => d.GenLiabilityRequired, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinGl, s =>
                 s != null && s.PolicyLineCompliance != _insuranceTypes.Additional
                )
                    .Then(1)
                    .Else(0)).IsUsedInChangeCompare();

            DestinationField(d => d.GenLiabilityReceived, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinGl, s =>
                 s.PolicyLineCompliance == _insuranceTypes.Compliant || s.PolicyLineCompliance == _insuranceTypes.Additional
                )
                    .Then(true)
                    .Else(false)).IsUsedInChangeCompare(); ;

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinGl, s => s.PolicyNumber)
                .IsEqualTo(d => d.GenLiabilityPolicy).IsUsedInChangeCompare();

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinGl, s => s.ExpirationDate)
                .IsEqualTo(d => d.GenLiabilityExpiration).IsUsedInChangeCompare();

            // Same pattern, applied to the umbrella join.
            DestinationField(d => d.UmbrellaRequired, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinUmbrella, s =>
                 s != null && s.PolicyLineCompliance != _insuranceTypes.Additional
                )
                    .Then(1)
                    .Else(0)).IsUsedInChangeCompare();

            DestinationField(d => d.UmbrellaReceived, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinUmbrella, s =>
                 s.PolicyLineCompliance == _insuranceTypes.Compliant || s.PolicyLineCompliance == _insuranceTypes.Additional
                )
                    .Then(true)
                    .Else(false)).IsUsedInChangeCompare(); ;

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinUmbrella, s => s.PolicyNumber)
                .IsEqualTo(d => d.UmbrellaPolicy).IsUsedInChangeCompare();

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinUmbrella, s => s.ExpirationDate)
                .IsEqualTo(d => d.UmbrellaExpiration).IsUsedInChangeCompare();

            // Same pattern for the first custom line, whose PolicyLine label comes from the
            // options or defaults to "Custom 1".
            DestinationField(d => d.Custom1Required, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom1, s =>
                 s != null && s.PolicyLineCompliance != _insuranceTypes.Additional
                )
                    .Then(1)
                    .Else(0)).IsUsedInChangeCompare();

            DestinationField(d => d.Custom1Received, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom1, s =>
                 s.PolicyLineCompliance == _insuranceTypes.Compliant || s.PolicyLineCompliance == _insuranceTypes.Additional
                )
                    .Then(true)
                    .Else(false)).IsUsedInChangeCompare(); ;

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom1, s => s.PolicyNumber)
                .IsEqualTo(d => d.Custom1Policy).IsUsedInChangeCompare();

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom1, s => s.ExpirationDate)
                .IsEqualTo(d => d.Custom1Expiration).IsUsedInChangeCompare();

            // Same pattern for the second custom line, whose label comes from the options or
            // defaults to "Custom 2".
            DestinationField(d => d.Custom2Required, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom2, s =>
                 s != null && s.PolicyLineCompliance != _insuranceTypes.Additional
                )
                    .Then(1)
                    .Else(0)).IsUsedInChangeCompare();

            DestinationField(d => d.Custom2Received, true)
                .Case(casewhen => casewhen.When<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom2, s =>
                 s.PolicyLineCompliance == _insuranceTypes.Compliant || s.PolicyLineCompliance == _insuranceTypes.Additional
                )
                    .Then(true)
                    .Else(false)).IsUsedInChangeCompare(); ;

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom2, s => s.PolicyNumber)
                .IsEqualTo(d => d.Custom2Policy).IsUsedInChangeCompare();

            SourceField<SubcontractVendorInsurancePolicies>(insuranceLeftJoinCustom2, s => s.ExpirationDate)
                .IsEqualTo(d => d.Custom2Expiration).IsUsedInChangeCompare();

            DestinationField(d => d.Download, true)
                .TransformsDirectlyTo(true)
                .IsUsedInChangeCompare(); // Hashed field that enables change code updating on every submission

            #endregion
        }

        /// <summary>
        /// Runs after the upsert and sets two summary fields from all of the subcontract's
        /// policies. The summary is not limited to the six joined lines, so policy lines with other
        /// labels are counted too.
        /// </summary>
        public override async System.Threading.Tasks.Task AfterUpsertAsync(IQueryable<CommitmentCsv> upsertedRecords)
        {
            // ToList loads every upserted record first, so the queries inside the loop do not run
            // while this query is still being read.
            foreach (var record in upsertedRecords.ToList())
            {
                // Links each CSV record back to its source subcontract; records without that id
                // are skipped, and their two summary fields are left unchanged.
                var subcontractId = record.OriginalConformedObjectId;
                if (subcontractId != null)
                {
                    // Takes the earliest ExpirationDate across every policy row of the
                    // subcontract, e.g. expirations in March and June give the March date.
                    var insuranceDates = await base.ConformedContext.Set<SubcontractVendorInsurancePolicies>()
                        .Where(a =>
                        a.Organization_Id == OrganizationId &&
                        a.Subcontract_Id == subcontractId)
                        .Select(a => a.ExpirationDate).MinAsync();

                    record.InsuranceCertRecDue = insuranceDates;

                    // Loads each policy row's compliance value, so the next step can test them all
                    // in memory.
                    var recordList = await base.ConformedContext.Set<SubcontractVendorInsurancePolicies>()
                        .Where(a =>
                        a.Organization_Id == OrganizationId &&
                        a.Subcontract_Id == subcontractId)
                        .Select(a => a.PolicyLineCompliance).ToListAsync();

                    // True only if every compliance value equals the Compliant label, e.g.
                    // Compliant plus Additional gives false. With no policy rows, All returns
                    // true.
                    record.InsuranceCertificateRec = recordList.All(x => x == _insuranceTypes.Compliant);
                };
            }
            // Changes for all records are saved in one call after the loop rather than once per
            // record.
            await ServiceDatabaseContext.SaveChangesAsync();
        }
    }
    #endregion
}
