/*
 * Maps Selrotix cost type rows onto conformed cost types by pairing source fields with destination
 * fields and translating the job cost category into the conformed category enum through a CASE
 * expression. Most pairs are declared in DefineObjectRelationship, but the Deleted flag is
 * declared only in the updates-only override. Both constructors only forward their arguments to
 * the base class.
 */
#region

using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using CostType = PriviNia.Partners.Selrotix.Models.CostType;

#endregion

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class
        CostTypeToConformedCostType : ViewpointTableRelationshipDefinitionBase<CostType, Core.ConformedDbModels.CostType>
    {
        public CostTypeToConformedCostType(int serviceId, int organizationId, SyncOptions syncOptions,
            Core.AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions,
            conformedContext)
        {
        }

        public CostTypeToConformedCostType(ISqlGeneratorExecutionContext executionContext,
            ITableProvider tableProvider, Core.AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
            executionContext,
            tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            // Deleted is paired only in the updates-only override, where it is also flagged for
            // change comparison.
            SourceField(ct => ct.Deleted).IsEqualTo(t => t.Deleted)
                .IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationship()
        {
            // Description feeds both Name here and Description below. Only this Name pairing and
            // the Number pairing are flagged for change comparison, so Abbreviation, Description
            // and Notes are not.
            SourceField(ct => ct.Description).IsEqualTo(t => t.Name).IsUsedInChangeCompare();
            SourceField(ct => ct.CostTypeReferenceId).IsEqualTo(t => t.Number).IsUsedInChangeCompare();
            SourceField(ct => ct.Abbreviation).IsEqualTo(t => t.Abbreviation);
            SourceField(ct => ct.Description).IsEqualTo(t => t.Description);
            SourceField(ct => ct.Notes).IsEqualTo(t => t.Notes);

            // Five JobCostCategory values map one to one by name onto CostTypeCategory. Any other
            // value ends in Else, so a category outside those five is stored as
            // CostTypeCategory.Other.
            DestinationField(t => t.BaseCostTypeCategory)
                .Case()
                .When(SourceTable, ct => ct.JobCostCategory == JobCostTypeCategory.Subcontract)
                .Then(CostTypeCategory.Subcontract)
                .When(SourceTable, ct => ct.JobCostCategory == JobCostTypeCategory.Burden)
                .Then(CostTypeCategory.Burden)
                .When(SourceTable, ct => ct.JobCostCategory == JobCostTypeCategory.Equipment)
                .Then(CostTypeCategory.Equipment)
                .When(SourceTable, ct => ct.JobCostCategory == JobCostTypeCategory.Labor)
                .Then(CostTypeCategory.Labor)
                .When(SourceTable, ct => ct.JobCostCategory == JobCostTypeCategory.Material)
                .Then(CostTypeCategory.Material)
                .Else(CostTypeCategory.Other);
        }
    }
}
