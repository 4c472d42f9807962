/*
 * Service-runner entry that maps Viewpoint action paths to handler types for queued actions
 * processed by instance id. Its constructor passes the job context, HTTP client factory and
 * cancellation token to the base service. It then registers each route with a handler type and a
 * configuration section taken from Config. Paths follow system/module/version/object/action.
 * Related routes share one section; for example, five purchase order routes all use PoBatchConfig.
 */
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrEmployeeActionHandler;
using PriviNia.Core.SystemInterface;
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.VendorActionHandler;
using System.Net.Http;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobPhaseActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractMasterActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobMasterActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.OriginalEstimateActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.TimecardEntryBatchHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.MaterialUsageActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.CustomInterfaceeSub;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    /// <summary>
    /// Display name matches ServiceName; the attribute also gives the service config and system
    /// config types, which are the first two type arguments of the base class.
    /// </summary>
    [ServiceRunner("Viewpoint Action By Instance Id Processor", typeof(ViewpointActionProcessorServiceConfig), typeof(ViewpointSystemConfig))]
    public class ViewpointActionHandlerByProcessorByInstanceIdService : QueuedActionHandlerByInstanceIdApiService<ViewpointActionProcessorServiceConfig, ViewpointSystemConfig, ViewpointActionProcessorServiceRunConfig>
    {
        /// <summary>
        /// Holds the same text as the ServiceRunner attribute above.
        /// </summary>
        public const string ServiceName = "Viewpoint Action By Instance Id Processor";
                
        /// <summary>
        /// Config is read in the body below, after the base constructor has run.
        /// </summary>
        public ViewpointActionHandlerByProcessorByInstanceIdService(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, cancellationToken)
        {
            /**
             * Company maintenance
              */
            RegisterHandlerForDataObjectAction<CreateEmployeeActionHandler>("Viewpoint/pr/1/employee/create", Config.PrEmployeeConfig);
            // Employee routes create, update and updatestatus all share PrEmployeeConfig.
            RegisterHandlerForDataObjectAction<UpdateEmployeeActionHandler>("Viewpoint/pr/1/employee/update", Config.PrEmployeeConfig);
            RegisterHandlerForDataObjectAction<UpdateStatusEmployeeActionHandler>("Viewpoint/pr/1/employee/updatestatus", Config.PrEmployeeConfig);
            // Vendor routes sit under the ap module, and create and update share VendorConfig.
            RegisterHandlerForDataObjectAction<CreateVendorActionHandler>("Viewpoint/ap/1/vendor/create", Config.VendorConfig);
            RegisterHandlerForDataObjectAction<UpdateVendorActionHandler>("Viewpoint/ap/1/vendor/update", Config.VendorConfig);

            /**
             * Job maintenance
             */
            RegisterHandlerForDataObjectAction<CreateContractMasterActionHandler>("Viewpoint/jc/1/contractmaster/create", Config.ContractMasterConfig);
            // Contract master create and update share ContractMasterConfig.
            RegisterHandlerForDataObjectAction<UpdateContractMasterActionHandler>("Viewpoint/jc/1/contractmaster/update", Config.ContractMasterConfig);
            // Job phase paths use job_phase with an underscore, unlike most other object names in
            // this group.
            RegisterHandlerForDataObjectAction<CreateJobPhaseActionHandler>("Viewpoint/jc/1/job_phase/create", Config.JobPhaseConfig);
            RegisterHandlerForDataObjectAction<UpdateJobPhaseActionHandler>("Viewpoint/jc/1/job_phase/update", Config.JobPhaseConfig);
            // Job master uses createfull instead of create; the updatestatus route registered a
            // few lines down uses the same JobMasterConfig.
            RegisterHandlerForDataObjectAction<CreateFullJobMasterActionHandler>("Viewpoint/jc/1/jobmaster/createfull", Config.JobMasterConfig);
            RegisterHandlerForDataObjectAction<UpdateJobMasterActionHandler>("Viewpoint/jc/1/jobmaster/update", Config.JobMasterConfig);
            // Original estimates have three routes under one OriginalEstimateConfig, and
            // update_many has a handler type of its own.
            RegisterHandlerForDataObjectAction<CreateOriginalEstimateActionHandler>("Viewpoint/jc/1/originalestimates/create", Config.OriginalEstimateConfig);
            RegisterHandlerForDataObjectAction<UpdateOriginalEstimateActionHandler>("Viewpoint/jc/1/originalestimates/update", Config.OriginalEstimateConfig);
            RegisterHandlerForDataObjectAction<UpdateManyOriginalEstimateActionHandler>("Viewpoint/jc/1/originalestimates/update_many", Config.OriginalEstimateConfig);
            RegisterHandlerForDataObjectAction<UpdateStatusJobMasterActionHandler>("Viewpoint/jc/1/jobmaster/updatestatus", Config.JobMasterConfig);

            /**
             * Batch Posting for PR, AP 
             */
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.PrBatchActionHandler.CreateBatchActionHandler>("Viewpoint/pr/1/batch/create", Config.PrBatchConfig);
            // PR and AP each have CreateBatchActionHandler and PostBatchActionHandler types with
            // the same names in different namespaces, so they are written with their namespaces;
            // the AP batch object is trans_entry_batch.
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.PrBatchActionHandler.PostBatchActionHandler>("Viewpoint/pr/1/batch/post", Config.PrBatchConfig);
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.ApBatchActionHandler.CreateBatchActionHandler>("Viewpoint/ap/1/trans_entry_batch/create", Config.ApBatchConfig);
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.ApBatchActionHandler.PostBatchActionHandler>("Viewpoint/ap/1/trans_entry_batch/post", Config.ApBatchConfig);

            /**
             * Batch Posting for JC
             */
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.JcBatchActionHandler.CreateBatchActionHandler>("Viewpoint/jc/1/batch/create_mat_use", Config.JcBatchConfig);
    
            // JC batches are for material use, so their actions are create_mat_use and
            // post_mat_use instead of plain create and post.
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.JcBatchActionHandler.PostBatchActionHandler>("Viewpoint/jc/1/batch/post_mat_use", Config.JcBatchConfig);
            // Timecard entry batches are pr routes and use TimecardEntryBatchConfig.
            RegisterHandlerForDataObjectAction<CreateTimecardEntryBatchActionHandler>("Viewpoint/pr/1/timecardEntryBatch/create", Config.TimecardEntryBatchConfig);
            RegisterHandlerForDataObjectAction<UpdateTimecardEntryBatchActionHandler>("Viewpoint/pr/1/timecardEntryBatch/update", Config.TimecardEntryBatchConfig);
            // Material usage create and update are jc routes that share MaterialUsageBatchConfig,
            // separate from JcBatchConfig above.
            RegisterHandlerForDataObjectAction<CreateMaterialUsageActionHandler>("Viewpoint/jc/1/materialusage/create", Config.MaterialUsageBatchConfig);
            RegisterHandlerForDataObjectAction<UpdateMaterialUsageActionHandler>("Viewpoint/jc/1/materialusage/update", Config.MaterialUsageBatchConfig);
            // The only transaction entry route is add_invoice under ap, with
            // TransactionEntryConfig.
            RegisterHandlerForDataObjectAction<AddInvoiceActionHandler>("Viewpoint/ap/1/transactionentry/add_invoice", Config.TransactionEntryConfig);
            
            /**
            * Purchase Orders
            */
            RegisterHandlerForDataObjectAction<AddPurchaseOrderEntryActionHandler>("Viewpoint/po/1/po_batch_entries/add", Config.PoBatchConfig);
            // The PO batch create and post handlers are fully qualified because other batch
            // handler types share their names.
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.PoBatchActionHandler.CreateBatchActionHandler>("Viewpoint/po/1/po_batch/create", Config.PoBatchConfig);

            // Entry add, batch create, entry update, batch post and the entry remove route further
            // down all use PoBatchConfig.
            RegisterHandlerForDataObjectAction<UpdatePurchaseOrderEntryActionHandler>("Viewpoint/po/1/po_batch_entries/update", Config.PoBatchConfig);
            // After this come the eSub linked jobs route with eSubLinkedJobConfig and the contract
            // change order route with ContractChangeOrdersConfig.
            RegisterHandlerForDataObjectAction<ActionProcessorHandlers.PoBatchActionHandler.PostBatchActionHandler>("Viewpoint/po/1/po_batch/post", Config.PoBatchConfig);

            /**
            * eSUB Linking
            */
            RegisterHandlerForDataObjectAction<CreateeSubLinkedJobsActionHandler>("Viewpoint/ciesub/1/esublinkedjobs/create", Config.eSubLinkedJobConfig);

            /**
            * Purchase Order deletion
            */
            RegisterHandlerForDataObjectAction<RemovePurchaseOrderEntryActionHandler>("Viewpoint/po/1/po_batch_entries/remove", Config.PoBatchConfig);

            /**
            * Change Order creation
            */
            RegisterHandlerForDataObjectAction<CreateContractChangeOrderActionHandler>("Viewpoint/jc/1/change_order/create", Config.ContractChangeOrdersConfig);
        }
    }
}
