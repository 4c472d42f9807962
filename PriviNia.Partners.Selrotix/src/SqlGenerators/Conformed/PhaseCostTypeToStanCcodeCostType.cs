/*
 * Turns each PhaseCostType row into a conformed StandardCostCodeCostType row that links a standard
 * cost code to a cost type. The row is inner-joined to its Phase and to its CostType, each matched
 * on organization plus service-database id. The conformed StandardCostCode and CostType tables for
 * those joins supply the two foreign keys, and both keys are flagged for change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using System;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    /// <summary>
    /// Maps source phase cost type records onto the conformed Standard Cost Code Cost Type table.
    /// </summary>
    public class PhaseCostTypeToStanCcodeCostType : ViewpointNonKeyIdRelationshipDefinitionBase<PhaseCostType, StandardCostCodeCostType>
    {
        public PhaseCostTypeToStanCcodeCostType(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId,
                organizationId, syncOptions, conformedContext)
        {

        }

        public PhaseCostTypeToStanCcodeCostType(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(
           executionContext, tableProvider,
            conformedContext, sdbContext) { }
        public override void DefineObjectRelationship()
        {
            // Phase rows are what StandardCostCode is conformed from, so this join lets the
            // conformed code's Id be read. A phase cost type with no phase in its organization is
            // dropped.
            var phaseTable = InnerJoin<Phase>().On<PhaseCostType>(this.SourceTable, (phase, phaseCostType) =>
                phase.OrganizationId == phaseCostType.OrganizationId && phase.ServiceDbId == phaseCostType.PhaseSdbId);

            var conformedCCc =
                ConformedTableFor<StandardCostCode>(phaseTable);
            SourceField(conformedCCc, ccc => ccc.Id)
                .IsEqualTo(ccCt => ccCt.StandardCostCode_Id).IsUsedInChangeCompare();

            // The same rule holds for cost types, so both joins must match or no link row is
            // produced.
            var costTypeTable = InnerJoin<Models.CostType>().On<PhaseCostType>(this.SourceTable,
                (costType, pCostType) => costType.OrganizationId == pCostType.OrganizationId && costType.ServiceDbId == pCostType.CostTypeSdbId);

            var conformedCt =
                ConformedTableFor<Core.ConformedDbModels.CostType>(costTypeTable);
            SourceField(conformedCt, cct => cct.Id)
                .IsEqualTo(ccCt => ccCt.CostType_Id).IsUsedInChangeCompare();

        }

    }
}
