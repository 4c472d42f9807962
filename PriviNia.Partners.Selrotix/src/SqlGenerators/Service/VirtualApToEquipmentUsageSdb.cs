/*
 * Turns virtual AP invoice lines whose item model is Equipment into Viewpoint equipment usage
 * records. It joins each line to its cost center, cost code and item, and reaches the model
 * through the item. It then looks up the service database ids of the job, job phase, common phase
 * and equipment from those joins. Cost type and revenue code are constants from
 * EquipmentUsageSyncOptions, while quantities, amounts and units come from the invoice line. Two
 * filters limit the rows to lines flagged IsVirtual whose model type is Equipment.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.SqlGenerator;
using DbContext = System.Data.Entity.DbContext;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class VirtualApToEquipmentUsageSdb : ViewpointConformedToSdbRelationship<ApInvoiceLine, Models.EquipmentUsage>
    {
        /// <summary>
        /// Holds the options typed as EquipmentUsageSyncOptions, and DefineObjectRelationship reads
        /// PhaseCodeOptional, CostType and RevenueCode from it.
        /// </summary>
        public EquipmentUsageSyncOptions SyncOptions { get; }

        public VirtualApToEquipmentUsageSdb(int serviceId, int organizationId,
            EquipmentUsageSyncOptions syncOptions, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            SyncOptions = syncOptions;
        }

        public VirtualApToEquipmentUsageSdb(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider,
            AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // The cast throws InvalidCastException unless the context carries
            // EquipmentUsageSyncOptions.
            SyncOptions = (EquipmentUsageSyncOptions) executionContext.SyncOptions;
        }

        public override void DefineObjectRelationship()
        {
            // As an inner join, it drops invoice lines that have no matching cost center.
            var centerTable = InnerJoin<CostCenter>()
                .On<ApInvoiceLine>(SourceTable, (center, line) => center.Id == line.CostCenter_Id);

            // When PhaseCodeOptional is true, lines without a cost code are kept and their
            // phase-related fields find no match. Otherwise those lines are dropped.
            var codeTable =
                (SyncOptions.PhaseCodeOptional
                    ? LeftJoin<CostCode>().On<ApInvoiceLine>(SourceTable,
                        (center, line) => center.Id == line.CostCode_Id)
                    : InnerJoin<CostCode>().On<ApInvoiceLine>(SourceTable,
                        (center, line) => center.Id == line.CostCode_Id));
            
            var itemTable =InnerJoin<Item>()
                .On<ApInvoiceLine>(SourceTable, (mdl, line) => mdl.Id == line.Item_Id);
            
            // The model is joined only so the ModelType filter below can be applied.
            var modelTable = InnerJoin<Model>()
                .On<Item>(itemTable, (mdl, itm) => mdl.Id == itm.Model_Id);

            var jobTable = SdbTableFor<Job>(centerTable);
            var phaseTable = SdbTableFor<JobPhase>(codeTable);
            var commonPhaseTable = SdbTableFor<Phase>(codeTable);
            var equipmentTable = SdbTableFor<Equipment>(itemTable);

            DestinationField(m => m.Equipment).From(equipmentTable, m => m.ServiceDbId);
            DestinationField(m => m.Job).From(jobTable, j => j.ServiceDbId);
            DestinationField(m => m.JobPhase).From(phaseTable, p => p.ServiceDbId);
            DestinationField(m => m.Phase).From(commonPhaseTable, p => p.ServiceDbId);
            // CostType and RevenueCode are the same configured values on every generated row.
            DestinationField(m => m.CostType).TransformsDirectlyTo(SyncOptions.CostType);
            DestinationField(m => m.RevenueCode).TransformsDirectlyTo(SyncOptions.RevenueCode);
            DestinationField(m => m.RevenueTimeUnits).From<ApInvoiceLine>(SourceTable, l => l.QuantityOrdered);
            // The rate is the extended price divided by the quantity; for example, 250 over 10
            // units gives 25.
            DestinationField(m => m.RevenueRate)
                .From<ApInvoiceLine>(SourceTable, l => l.ExtendedPrice / l.QuantityOrdered);
            DestinationField(m => m.RevenueDollars).From<ApInvoiceLine>(SourceTable, l => l.ExtendedPrice);
            DestinationField(m => m.UnitOfMeasure).From<ApInvoiceLine>(SourceTable, l => l.UnitOfMeasure);
            // The line's single unit of measure fills both UnitOfMeasure and TimeUnitOfMeasure.
            DestinationField(m => m.TimeUnitOfMeasure).From<ApInvoiceLine>(SourceTable, l => l.UnitOfMeasure);
            DestinationField(m => m.Description).From<ApInvoiceLine>(SourceTable, s => s.Description);
            DestinationField(m => m.OriginalSourceServiceId).From<ApInvoiceLine>(SourceTable, m => m.OriginalSourceServiceId);
            // PhaseCode comes from the cost code number, and when the optional left join finds no
            // code it has no value.
            DestinationField(m => m.PhaseCode).From<CostCode>(codeTable, c => c.Number);
            
            // This filter and the model filter below both apply, so only virtual lines whose
            // item's model is Equipment are mapped.
            SourceWhere((invoice) => invoice.IsVirtual == true);
            Where(modelTable, (m) => m.ModelType == ModelType.Equipment);
        }

    }
}
