/*
 * Maps conformed budget line items into Viewpoint JcOriginalEstimate records for one company.
 * Insert-only setup joins each line item to its conformed project, cost type and cost code. It
 * then left-joins each of these to its Viewpoint record through SdbTableFor, which copies that
 * record's ids and codes. It also fills fixed default values. DefineObjectRelationship maps only
 * original cost, hours and units, and it marks those three for change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class BudgetItemsToOriginalEstimates : ViewpointConformedToSdbRelationship<BudgetLineItem, JcOriginalEstimate>
    {
        /// <summary>
        /// The first constructor lets the base build its contexts from the service and organization
        /// ids. The second takes a ready execution context, a table provider and both contexts.
        /// Both keep companyId for the destination Company column.
        /// </summary>
        public BudgetItemsToOriginalEstimates(int companyId, int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            CompanyId = companyId;
        }

        public BudgetItemsToOriginalEstimates(int companyId, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) 
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            CompanyId = companyId;
        }

        private int CompanyId { get; }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert-only mappings are defined first. Leaving this call out would drop
            // them for this relationship.
            base.DefineObjectRelationshipForInsertsOnly();

            // This is an inner join, so a line item with no conformed project in the same
            // organization is not carried over. The join matches Organization_Id as well as Id, so
            // a project from another organization that shares the Id is never picked.
            TableJoinWithPredicate<Project, BudgetLineItem> conformedProject = InnerJoin<Project>()
                .On(SourceTable, (job, estimate) => job.Organization_Id == estimate.Organization_Id &&
                                                    job.Id == estimate.Project_Id);
            // This is a left join to the Viewpoint Job for that project. When none exists, the row
            // is kept and JobSdbId and JobCode come through as null.
            ITable<Job> viewpointJob = SdbTableFor<Job>(conformedProject, JoinType.Left);

            SourceField(viewpointJob, x => x.ServiceDbId).IsEqualTo(b => b.JobSdbId);
            SourceField(viewpointJob, x => x.JobCode).IsEqualTo(b => b.JobCode);

            // The conformed CostType is written out in full because Models.CostType, used on the
            // Viewpoint side, has the same short name.
            TableJoinWithPredicate<PriviNia.Core.ConformedDbModels.CostType, BudgetLineItem> conformedCostType = InnerJoin<PriviNia.Core.ConformedDbModels.CostType>().On(SourceTable,
                                                        (ct, estimate) => ct.Organization_Id == estimate.Organization_Id &&
                                                                            ct.Id == estimate.CostType_Id);
            // Cost type follows the same pattern as the project: the conformed record is required
            // and the Viewpoint record is optional. The Viewpoint record supplies CostTypeSdbId
            // and CostTypeCode.
            ITable<Models.CostType> viewpointCostType = SdbTableFor<Models.CostType>(conformedCostType, JoinType.Left);

            SourceField(viewpointCostType, x => x.ServiceDbId).IsEqualTo(b => b.CostTypeSdbId);
            SourceField(viewpointCostType, x => x.CostTypeReferenceId).IsEqualTo(b => b.CostTypeCode);

            TableJoinWithPredicate<CostCode, BudgetLineItem> conformedCostCode = InnerJoin<CostCode>().On(SourceTable,
                                                        (jp, estimate) => jp.Organization_Id == estimate.Organization_Id &&
                                                                            jp.Id == estimate.CostCode_Id);
            // Conformed cost codes are matched to Viewpoint JobPhase rows. These supply the phase
            // id, the phase code and the phase group, and all three are null when no JobPhase
            // exists.
            ITable<JobPhase> viewpointCostCode = SdbTableFor<JobPhase>(conformedCostCode, JoinType.Left);

            SourceField(viewpointCostCode, x => x.ServiceDbId).IsEqualTo(b => b.JobPhaseSdbId);
            SourceField(viewpointCostCode, x => x.PhaseCode).IsEqualTo(b => b.PhaseCode);
            SourceField(viewpointCostCode, x => x.Group).IsEqualTo(b => b.PhaseGroup);

            //the others
            DestinationField(a => a.Company, false)
                .TransformsDirectlyTo(CompanyId);

            // From here on, fixed values are set on insert. The unit abbreviation is "LS", the
            // estimate is active and not deleted, and BillFlag, every cost, commitment, payment
            // and unit total, and PercentComplete start at 0.
            DestinationField(a => a.UnitOfMeasureAbbrv, false)
                .TransformsDirectlyTo("LS");

            DestinationField(a => a.Active, false)
                .TransformsDirectlyTo(true);


            DestinationField(a => a.Deleted, false)
                .TransformsDirectlyTo(false);

            DestinationField(a => a.BillFlag, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.DirectCost, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.RemainingCommittedCost, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.TotalCommitment, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.JobToDateCost, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.ApprovedBudgetChanges, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.ApprovedBudgetUnitChanges, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.ApprovedCommitmentChanges, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.JobToDateDollarsPaid, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.MonthToDateCost, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.MonthToDateDollarsPaid, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.MonthToDateUnits, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.OriginalCommitment, false)
                .TransformsDirectlyTo(0);

            DestinationField(a => a.PercentComplete, false)
                .TransformsDirectlyTo(0);
        }

        public override void DefineObjectRelationship()
        {
            // Only these three fields are marked for change comparison. For example, OriginalCost
            // going from 100 to 120 counts as a change, while a different job or phase code mapped
            // above is not compared.
            SourceField(x => x.OriginalCost).IsEqualTo(b => b.OrigCost).IsUsedInChangeCompare();
            SourceField(x => x.OriginalHours).IsEqualTo(b => b.OrigHours).IsUsedInChangeCompare();
            SourceField(x => x.OriginalUnits).IsEqualTo(b => b.OrigUnits).IsUsedInChangeCompare();
        }
    }
    

}
