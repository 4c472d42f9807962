/*
 * Copies Viewpoint job cost, purchase order and change order data into the conformed account
 * database. It does this through one ordered run of SyncProcess. Some steps first build header
 * rows from detail or line rows in the Viewpoint context, and later steps map those headers, so
 * each header step runs before its mapping. Each mapping step is a generic ExecuteAsync call with
 * a source and target type. The job cost steps share one options object, and SyncProcess changes
 * that object between phases.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels.ConformedSync;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlGenerators.Conformed;
using System;
using System.Threading.Tasks;
using DirectCost = PriviNia.Core.ConformedDbModels.DirectCost;
using DirectCostLineItem = PriviNia.Core.ConformedDbModels.DirectCostLineItem;
using ConformedPurchaseOrder = PriviNia.Core.ConformedDbModels.PurchaseOrder;
using ConformedPurchaseOrderLineItem = PriviNia.Core.ConformedDbModels.PurchaseOrderLineItem;
using ConformedPurchaseOrderChangeOrder = PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder;
using PurchaseOrderChangeOrderItem = PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrderItem;

namespace PriviNia.Partners.Selrotix
{
    [ServiceRunner("Selrotix Conformed Synchronizer", typeof(ViewpointConformedSynchronizerConfig))]
    public partial class ViewpointConformedSynchronizer : Synchronizer<ViewpointConformedSynchronizerConfig>
    {
        protected override async Task SyncProcess(AccountDbContext conformed)
        {
            // Builds job cost headers from grouped detail rows, so the JobCost mapping on the next
            // line has headers to read.
            await new JobCostGroupedHeaderCreation(Log, VpContext, OrganizationId).CreateJobCostFromDetailGrouping();
            await ExecuteAsync<JobCost, DirectCost>(new JobCostToDirectCost(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed));
            await ExecuteAsync<JobCostDetail, DirectCost>(new JobCostDetailToDirectCost(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed));

            // A missing option is treated as All, so both line item phases run.
            var syncRunnerOption = Config.JobCostSyncOptions.SyncRunnerOption ?? SyncRunnerOptions.All;

            if (syncRunnerOption == SyncRunnerOptions.All || syncRunnerOption == SyncRunnerOptions.Secondary)
            {

                // Every job cost runner gets the same JobCostSyncOptions object, so the phase is
                // written onto it before the runner is built. With All, Secondary runs first, and
                // the object is left holding Primary.
                Config.JobCostSyncOptions.SyncRunnerOption = SyncRunnerOptions.Secondary;
                await ExecuteAsync<JobCostDetail, DirectCostLineItem>(new JobCostDetailToDirectCostLineItemUpdate(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed));
            }

            if (syncRunnerOption == SyncRunnerOptions.All || syncRunnerOption == SyncRunnerOptions.Primary)
            {
                Config.JobCostSyncOptions.SyncRunnerOption = SyncRunnerOptions.Primary;

                // These three line item mappings run in this order within the Primary phase.
                await ExecuteAsync<JobCostDetail, DirectCostLineItem>(new JobCostDetailToDirectCostLineItem(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed));
                await ExecuteAsync<JobCostDetail, DirectCostLineItem>(new JobCostDetailToNonSubInvDirectCostLineItem(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed));
                await ExecuteAsync<JobCostDetail, DirectCostLineItem>(new JobCostDetailToSubInvDirectCostLineItem(ServiceId, OrganizationId, Config.JobCostSyncOptions, conformed));
            }


            // If the options or their status maps are null, purchase order and PO line syncing is
            // skipped and an error is logged. The change order steps below still run.
            if(Config.PurchaseOrderToPurchaseOrderSyncOptions?.PurchaseOrderStatusMaps != null)
            {

                // Purchase order headers are mapped before their line items.
                await ExecuteAsync<PurchaseOrder, ConformedPurchaseOrder>(new PurchaseOrderToConformedPurchaseOrder(ServiceId, OrganizationId, Config.PurchaseOrderToPurchaseOrderSyncOptions, conformed));
                await ExecuteAsync<PurchaseOrderItem, ConformedPurchaseOrderLineItem>(new PoLineItemToConformedPoLineItem(ServiceId, OrganizationId, Config.PurchaseOrderToPurchaseOrderSyncOptions, conformed));
             

            }else
            {
                Log.Error("Purchase Order Status Maps Were Not Found For This Organizations Config.");
            }


            Log.Info("Creating Purchase Order Change Order Headers.");
            // Change order headers are built from change order lines before they are mapped on the
            // next line. Their items are mapped after that.
            await new ChangeOrderHeaderCreator(Log, VpContext, OrganizationId).CreatePurchaseOrderChnageOrderHeadersFromLines();
            await ExecuteAsync<PurchaseOrderChangeOrderHeader, ConformedPurchaseOrderChangeOrder>(new PurchaseOrderChangeOrderToPurchaseOrderChangeOrder(ServiceId, OrganizationId, Config.PurchaseChangOrderOptions, conformed));
            await ExecuteAsync<PurchaseOrderChangeOrder, PurchaseOrderChangeOrderItem>(new PurchaseOrderChangeOrderItemToPoChangeOrderItem(ServiceId, OrganizationId, Config.PurchaseChangOrderOptions, conformed));
        }
    }

}
