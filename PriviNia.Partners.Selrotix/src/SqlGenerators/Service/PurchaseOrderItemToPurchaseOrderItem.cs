/*
 * Defines how a conformed purchase-order line item maps onto a Selrotix purchase-order item row,
 * as field rules built through the SqlGenerator relationship base class. Insert-only rules reach
 * the line's parent purchase order and its SDB counterpart to copy the SDB id and number. They
 * also fill many amount and unit columns with zero and stamp company and material group from the
 * injected CompanyGroupConfiguration. The shared rules reach the cost code and cost type through
 * their SDB tables and copy line fields, marking each with IsUsedInChangeCompare.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
    public class PurchaseOrderItemToPurchaseOrderItem : ViewpointConformedToSdbRelationship<PurchaseOrderLineItem, PurchaseOrderItem>
    {
        /// <summary>
        /// Supplies the CompanyId and MaterialGroup constants for the insert rules; set once by
        /// either constructor and read only in DefineObjectRelationshipForInsertsOnly.
        /// </summary>
        private CompanyGroupConfiguration CompanyGroupConfiguration { get; }

        /// <summary>
        /// Builds the base from service id, organization id and sync options; conformedContext may
        /// be omitted and then reaches the base as null.
        /// </summary>
        public PurchaseOrderItemToPurchaseOrderItem(CompanyGroupConfiguration companyGroup, int serviceId, int organizationId, SyncOptions syncOptions, PriviNia.Core.AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            this.CompanyGroupConfiguration = companyGroup;
        }

        /// <summary>
        /// Builds the base from an existing execution context, table provider and both database
        /// contexts instead of ids; the company configuration is stored the same way as in the
        /// other constructor.
        /// </summary>
        public PurchaseOrderItemToPurchaseOrderItem(CompanyGroupConfiguration companyGroup, ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, PriviNia.Core.AccountDbContext conformedContext, ViewpointContext sdbContext)
            : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            this.CompanyGroupConfiguration = companyGroup;
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert rules are defined first, and the rules below are added on top of
            // them.
            base.DefineObjectRelationshipForInsertsOnly();

            //Needed to make the apply form entity easier.
            var po = InnerJoin<PriviNia.Core.ConformedDbModels.PurchaseOrder>().On<PurchaseOrderLineItem>(SourceTable, (order, item) => order.Organization_Id == item.Organization_Id && order.Id == item.PurchaseOrder_Id);
            // s_po is the SDB purchase order linked to that conformed order; its ServiceDbId and
            // number are copied into the new item's PurchaseOrderSdbId and PurchaseOrderNumber.
            var s_po = this.SdbTableFor<Models.PurchaseOrder>(po);
            this.SourceField<Models.PurchaseOrder>(s_po, so => so.ServiceDbId).IsEqualTo(b => b.PurchaseOrderSdbId);
            this.SourceField<Models.PurchaseOrder>(s_po, so => so.PurchaseOrderNumber).IsEqualTo(b => b.PurchaseOrderNumber);
 

            // New rows start with every original tax, current, received, back-order, total,
            // invoiced, remaining and committed-tax amount at zero, and with zero tax and GST
            // rates; the other Original* values come from the source in DefineObjectRelationship.
            this.DestinationField(b => b.OriginalTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.CurrentUnits).TransformsDirectlyTo(0);
            this.DestinationField(b => b.CurrentUnitCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.CurrentEachHundredThousand).TransformsDirectlyTo(0);
            this.DestinationField(b => b.CurrentCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.CurrentTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.RecvdUnits).TransformsDirectlyTo(0);
            this.DestinationField(b => b.RecvdCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.BackOrderUnits).TransformsDirectlyTo(0);
            this.DestinationField(b => b.BackOrderCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.TotalUnits).TransformsDirectlyTo(0);
            this.DestinationField(b => b.TotalCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.TotalTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.InvoicedUnits).TransformsDirectlyTo(0);
            this.DestinationField(b => b.InvoicedCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.InvoicedTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.RemainingUnits).TransformsDirectlyTo(0);
            this.DestinationField(b => b.RemainingCost).TransformsDirectlyTo(0);
            this.DestinationField(b => b.RemainingTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.JobCostCommitedTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.JobCostRemainingCommitedTax).TransformsDirectlyTo(0);
            this.DestinationField(b => b.TaxRate).TransformsDirectlyTo(0);
            this.DestinationField(b => b.GSTRate).TransformsDirectlyTo(0);
            // The line's Number fills PurchaseOrderItemNumber only on insert;
            // DefineObjectRelationship also copies it into InsertOrder, so a line numbered 3 gets
            // item number 3 and insert order 3.
            this.SourceField(b => b.Number).IsEqualTo(b => b.PurchaseOrderItemNumber);
            // Company and GeneralLedgerCompany both take CompanyGroupConfiguration.CompanyId,
            // while PostToCompany is fixed at zero.
            this.DestinationField(b => b.Company).TransformsDirectlyTo(CompanyGroupConfiguration.CompanyId);
            this.DestinationField(b => b.MatlGroup).TransformsDirectlyTo(CompanyGroupConfiguration.MaterialGroup);
            this.DestinationField(b => b.PostToCompany).TransformsDirectlyTo(0);
            this.DestinationField(b => b.GeneralLedgerCompany).TransformsDirectlyTo(CompanyGroupConfiguration.CompanyId);

        }

        /// <summary>
        /// Unlike the insert-only method, this one does not call its base method, and each rule in
        /// it is marked IsUsedInChangeCompare.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            //Needed cost code 
            var costCode = InnerJoin<PriviNia.Core.ConformedDbModels.CostCode>().On<PurchaseOrderLineItem>(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id && cost.Id == item.CostCode_Id);
            // The cost code resolves to its SDB JobPhase, whose id, job code, phase code and group
            // fill the item's job phase columns.
            var jobPhase = this.SdbTableFor<JobPhase>(costCode);
            this.SourceField<JobPhase>(jobPhase, cc => cc.ServiceDbId).IsEqualTo(b => b.JobPhaseSdbId).IsUsedInChangeCompare();
            this.SourceField<JobPhase>(jobPhase, cc => cc.JobCode).IsEqualTo(b => b.JobCode).IsUsedInChangeCompare();
            this.SourceField<JobPhase>(jobPhase, cc => cc.PhaseCode).IsEqualTo(b => b.PhaseCode).IsUsedInChangeCompare();
            this.SourceField<JobPhase>(jobPhase, cc => cc.Group).IsEqualTo(b => b.PhaseGroup).IsUsedInChangeCompare();

            var costType = InnerJoin<PriviNia.Core.ConformedDbModels.CostType>().On<PurchaseOrderLineItem>(SourceTable, (cost, item) => cost.Organization_Id == item.Organization_Id && cost.Id == item.CostType_Id);
            // The cost type likewise resolves to its SDB cost type, which supplies CostTypeSdbId
            // and CostTypeCode.
            var viewpointJobCostType = this.SdbTableFor<Models.CostType>(costType);
            this.SourceField<Models.CostType>(viewpointJobCostType, ct => ct.ServiceDbId).IsEqualTo(b => b.CostTypeSdbId).IsUsedInChangeCompare();
            this.SourceField<Models.CostType>(viewpointJobCostType, ct => ct.CostTypeReferenceId).IsEqualTo(b => b.CostTypeCode).IsUsedInChangeCompare();

            this.SourceField(a => a.Description).IsEqualTo(b => b.Description).IsUsedInChangeCompare();

            this.SourceField(a => a.UnitsOfMeasure).IsEqualTo(b => b.UnitOfMeasureAbbrev).IsUsedInChangeCompare();

            // A null Units or UnitCost becomes 0, so a line with no unit count gets OriginalUnits
            // 0; Total is copied as is, with no such default.
            this.SourceField(a => a.Units ?? 0).IsEqualTo(b => b.OriginalUnits).IsUsedInChangeCompare();

            this.SourceField(a => a.UnitCost ?? 0).IsEqualTo(b => b.OriginalUnitCost).IsUsedInChangeCompare();
            this.SourceField(a => a.Total).IsEqualTo(b => b.OriginalCost).IsUsedInChangeCompare();
            this.SourceField(b => b.Number).IsEqualTo(b => b.InsertOrder).IsUsedInChangeCompare();
            // Every item is written with the record type Original.
            this.DestinationField(b => b.PurchaseOrderItemType).TransformsDirectlyTo(PurchaseItemRecordType.Original);
        }
    }



}
