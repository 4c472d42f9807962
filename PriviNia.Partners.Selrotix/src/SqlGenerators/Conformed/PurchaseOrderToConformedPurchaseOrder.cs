/*
 * Maps Selrotix purchase orders to conformed PurchaseOrder rows. DefineObjectRelationship resolves
 * Project_Id and Vendor_Id through inner joins on Job and Vendor and their conformed tables,
 * copies descriptive and date fields, and derives Status with a CASE. The order number is set only
 * in the inserts-only definition and Deleted only in the updates-only one. Each constructor stores
 * the configured status maps, taken from its own source of options.
 */
using Dapper;
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using SourceTable = PriviNia.Partners.Selrotix.Models.PurchaseOrder;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class PurchaseOrderToConformedPurchaseOrder : ViewpointTableRelationshipDefinitionBase<SourceTable, PriviNia.Core.ConformedDbModels.PurchaseOrder>
    {
        public PurchaseOrderSyncOptions.PurchaseOrderStatusMap[] PurchaseOrderStatusMaps { get; }

        public PurchaseOrderToConformedPurchaseOrder(int serviceId, int organizationId, PurchaseOrderSyncOptions syncOptions, AccountDbContext conformedContext = null) : base(serviceId, organizationId, syncOptions, conformedContext)
        {
            // With null syncOptions, the ?. operator leaves PurchaseOrderStatusMaps null.
            PurchaseOrderStatusMaps = syncOptions?.PurchaseOrderStatusMaps;
        }

        public PurchaseOrderToConformedPurchaseOrder(PriviNia.Core.SqlGenerator.ISqlGeneratorExecutionContext executionContext, SqlGenerator.ITableProvider tableProvider, AccountDbContext conformedContext, ViewpointContext sdbContext) : base(executionContext, tableProvider, conformedContext, sdbContext)
        {
            // The cast requires executionContext.SyncOptions to be a PurchaseOrderSyncOptions; any
            // other type throws InvalidCastException.
            PurchaseOrderStatusMaps = ((PurchaseOrderSyncOptions)executionContext.SyncOptions).PurchaseOrderStatusMaps;
        }

        public override void DefineObjectRelationshipsForUpdatesOnly()
        {
            SourceField(a => a.Deleted).IsEqualTo(b => b.Deleted).IsUsedInChangeCompare();
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            // The base insert mappings are applied first, then Number is added from
            // PurchaseOrderNumber. As a result, Number is not part of DefineObjectRelationship.
            base.DefineObjectRelationshipForInsertsOnly();
            SourceField(x => x.PurchaseOrderNumber).IsEqualTo(b => b.Number);
        }

        public override void DefineObjectRelationship()
        {
            var projectTable = InnerJoin<Job>().On<SourceTable>(SourceTable, (job, po) => job.OrganizationId == po.OrganizationId && job.ServiceDbId == po.JobSdbId);
            var conformedProjectTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.Project>(projectTable);
            SourceField(conformedProjectTable, x => x.Id).IsEqualTo(b => b.Project_Id).IsUsedInChangeCompare();

            var vendorTable = InnerJoin<Vendor>().On<SourceTable>(SourceTable, (ven, po) => ven.OrganizationId == po.OrganizationId && ven.ServiceDbId == po.VendorSdbId);
            var conformedVendorTable = ConformedTableFor<PriviNia.Core.ConformedDbModels.Vendor>(vendorTable);
            SourceField(conformedVendorTable, x => x.Id).IsEqualTo(b => b.Vendor_Id).IsUsedInChangeCompare();

            SourceField(x => x.Description).IsEqualTo(b => b.Title).IsUsedInChangeCompare();
            // Source Description becomes the destination Title, and source Notes becomes
            // Description.
            SourceField(x => x.Notes).IsEqualTo(b => b.Description).IsUsedInChangeCompare();
            SourceField(x => x.ExpectedDate).IsEqualTo(b => b.ExpectedDate).IsUsedInChangeCompare();
            SourceField(x => x.OrderDate).IsEqualTo(b => b.OrderDate).IsUsedInChangeCompare();
            
            // Only PurchaseOrderStatus.Pending yields "Pending"; every other source status value
            // becomes "Approved".
            DestinationField(b => b.Status).Case().When(SourceTable, sc => sc.Status == PurchaseOrderStatus.Pending).Then("Pending").Else("Approved").IsUsedInChangeCompare();

        }
    }
}
