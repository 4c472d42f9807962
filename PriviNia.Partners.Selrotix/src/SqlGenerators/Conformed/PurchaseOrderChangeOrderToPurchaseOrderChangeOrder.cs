/*
 * Maps each Selrotix purchase order change order header to a conformed PurchaseOrderChangeOrder.
 * Inner joins to the source Job and PurchaseOrder rows are each turned into their conformed table
 * to supply Project_Id and PurchaseOrder_Id. The remaining fields are copied from the header, and
 * Status is a fixed value.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SourceTable = PriviNia.Partners.Selrotix.Models.PurchaseOrderChangeOrderHeader;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class PurchaseOrderChangeOrderToPurchaseOrderChangeOrder : ViewpointNonKeyIdRelationshipDefinitionBase<SourceTable, PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder>
    {
        public PurchaseOrderChangeOrderToPurchaseOrderChangeOrder(int serviceId, int organizationId, SyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
        }

        public PurchaseOrderChangeOrderToPurchaseOrderChangeOrder(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            var projectTable = InnerJoin<Job>().On<SourceTable>(SourceTable, (job, po) => job.OrganizationId == po.OrganizationId && job.ServiceDbId == po.JobSdbId);
            var conformedProjectTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.Project>(projectTable);

            SourceField(conformedProjectTable, x => x.Id).IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();

            // Here po is the joined purchase order and poco is the source header. The header's
            // PurchaseOrderSdbId, matched within the same OrganizationId, picks the order.
            var purchaseOrderTable = InnerJoin<PurchaseOrder>().On<SourceTable>(SourceTable, (po, poco) => po.OrganizationId == poco.OrganizationId && po.ServiceDbId == poco.PurchaseOrderSdbId);
            var conformedPurchaseOrderTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.PurchaseOrder>(purchaseOrderTable);

            SourceField(conformedPurchaseOrderTable, x => x.Id).IsEqualTo(b => b.PurchaseOrder_Id).IsUsedInChangeCompare();

            SourceField(x => x.Title).IsEqualTo(b => b.Title).IsUsedInChangeCompare();

            // PostedDate feeds both ChangeOrderDate and ApprovalDate two lines down, so the two
            // destination dates always hold the same value.
            SourceField(a => a.PostedDate).IsEqualTo(b => b.ChangeOrderDate).IsUsedInChangeCompare();
            SourceField(a => a.ChangeOrderNumber).IsEqualTo(b => b.Number).IsUsedInChangeCompare();
            SourceField(a => a.PostedDate).IsEqualTo(b => b.ApprovalDate).IsUsedInChangeCompare();
            SourceField(a => a.TotalOfLines).IsEqualTo(b => b.Total).IsUsedInChangeCompare();
            // Every change order is written as "Approved", since no source field is read for
            // Status.
            DestinationField(a => a.Status).TransformsDirectlyTo("Approved");
        }
    }
}
