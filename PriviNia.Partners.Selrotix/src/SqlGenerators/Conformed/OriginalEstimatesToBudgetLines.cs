/*
 * Turns each JcOriginalEstimate row into a conformed BudgetLineItem row. The shared mapping joins
 * the estimate to its Job, CostType and JobPhase, each matched on organization plus
 * service-database id. From those joins it takes the conformed Project, CostType and CostCode ids.
 * The remaining mappings copy budget, commitment and to-date figures one to one. Inserts also copy
 * KeyId into OriginalClientObjectId and copy Deleted, while updates map Deleted as a compared
 * field before running the base class's update mappings.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Maps source original estimate records onto the conformed Budget Line Item table.
    /// </summary>
    public class OriginalEstimatesToBudgetLines : ViewpointTableRelationshipDefinitionBase<JcOriginalEstimate, BudgetLineItem>
    {
        public OriginalEstimatesToBudgetLines(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId,
                organizationId, syncOptions, conformedContext)
        {

        }

        public OriginalEstimatesToBudgetLines(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
           executionContext, tableProvider,
            conformedContext, sdbContext) { }
        public override void DefineObjectRelationship()
        {

            // This and the two joins below are inner joins. An estimate that lacks a matching job,
            // cost type or phase in its own organization therefore yields no budget line.
            var jobTable = InnerJoin<Job>().On<JcOriginalEstimate>(this.SourceTable,
                (job, estimate) => job.OrganizationId == estimate.OrganizationId && job.ServiceDbId == estimate.JobSdbId);

            var cpmpProject =
                ConformedTableFor<Project>(jobTable);
            // Project_Id comes from the conformed Project matched to the joined job, not from a
            // column on the estimate.
            SourceField(cpmpProject, x => x.Id)
                .IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();

            //get and add the cost type
            var costTypeTable = InnerJoin<Models.CostType>().On<JcOriginalEstimate>(this.SourceTable,
                (ct, estimate) => ct.OrganizationId == estimate.OrganizationId && ct.ServiceDbId == estimate.CostTypeSdbId);

            var conformedCostTypes =
                ConformedTableFor<Core.ConformedDbModels.CostType>(costTypeTable);
            SourceField(conformedCostTypes, x => x.Id)
                .IsEqualTo(b => b.CostType_Id).IsUsedInChangeCompare();
            // JobPhase rows are resolved through the conformed CostCode table, which supplies
            // CostCode_Id.
            var phaseTable  = InnerJoin<JobPhase>().On<JcOriginalEstimate>(this.SourceTable,
                (jp, estimate) => jp.OrganizationId == estimate.OrganizationId && jp.ServiceDbId == estimate.JobPhaseSdbId);

            var conformedPhase =
                ConformedTableFor<CostCode>(phaseTable);
            SourceField(conformedPhase, x => x.Id)
                .IsEqualTo(b => b.CostCode_Id).IsUsedInChangeCompare();

            // From here each source figure maps to the same-named target column, with a few
            // exceptions. The Orig* fields go to Original* columns, TotalCommitment lands in
            // RevisedCommitment and RevisedBudgetAmount lands in RevisedBudget.
            SourceField(x => x.OrigCost)
               .IsEqualTo(b => b.OriginalCost).IsUsedInChangeCompare();

            SourceField(x => x.OrigHours)
               .IsEqualTo(b => b.OriginalHours).IsUsedInChangeCompare();

            SourceField(x => x.OrigUnits)
                .IsEqualTo(b => b.OriginalUnits).IsUsedInChangeCompare();

            SourceField(a => a.DirectCost)
                .IsEqualTo(b => b.DirectCost).IsUsedInChangeCompare();

            SourceField(a => a.JobToDateCost)
                   .IsEqualTo(b => b.JobToDateCost).IsUsedInChangeCompare();

            SourceField(a => a.TotalCommitment)
                .IsEqualTo(b => b.RevisedCommitment).IsUsedInChangeCompare();

            SourceField(a => a.RemainingCommittedCost)
                .IsEqualTo(b => b.RemainingCommittedtCost).IsUsedInChangeCompare();

            SourceField(a => a.RevisedBudgetAmount)
                .IsEqualTo(b => b.RevisedBudget).IsUsedInChangeCompare();

            SourceField(a => a.ApprovedBudgetChanges)
                .IsEqualTo(b => b.ApprovedBudgetChanges).IsUsedInChangeCompare();

            SourceField(a => a.ApprovedBudgetUnitChanges)
                .IsEqualTo(b => b.ApprovedBudgetUnitChanges).IsUsedInChangeCompare();

            SourceField(a => a.CommitmentInvoiced)
                .IsEqualTo(b => b.CommitmentInvoiced).IsUsedInChangeCompare();

            SourceField(a => a.JobToDateActualUnits)
                .IsEqualTo(b => b.JobToDateActualUnits).IsUsedInChangeCompare();

            SourceField(a => a.ApprovedCommitmentChanges)
                 .IsEqualTo(b => b.ApprovedCommitmentChanges).IsUsedInChangeCompare();

            SourceField(a => a.JobToDateDollarsPaid)
                 .IsEqualTo(b => b.JobToDateDollarsPaid).IsUsedInChangeCompare();

            SourceField(a => a.MonthToDateCost)
                 .IsEqualTo(b => b.MonthToDateCost).IsUsedInChangeCompare();

            SourceField(a => a.MonthToDateDollarsPaid)
                 .IsEqualTo(b => b.MonthToDateDollarsPaid).IsUsedInChangeCompare();

            SourceField(a => a.MonthToDateUnits)
                 .IsEqualTo(b => b.MonthToDateUnits).IsUsedInChangeCompare();

            SourceField(a => a.OriginalCommitment)
                 .IsEqualTo(b => b.OriginalCommitment).IsUsedInChangeCompare();

            SourceField(a => a.PercentComplete)
                 .IsEqualTo(b => b.PercentComplete).IsUsedInChangeCompare();
        }

        /// <summary>
        /// These mappings apply to inserts only. KeyId is written once, as OriginalClientObjectId,
        /// and is not flagged for change comparison, so later source changes to it are not
        /// compared.
        /// </summary>
        public override void DefineObjectRelationshipForInsertsOnly()
        {
            SourceField(source => source.KeyId).IsEqualTo(target => target.OriginalClientObjectId);
            // On insert, Deleted is copied without the change-compare flag. The update path below
            // maps it again with the flag.
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted);
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            // Deleted is mapped before the base method is called, so the update mapping keeps it
            // in addition to whatever the base adds.
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
            base.DefineObjectRelationshipsForUpdatesOnly();
        }
    }
}
