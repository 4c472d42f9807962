/*
 * Hosts the Viewpoint action processor as a ServiceRunner service and, in its constructor, binds
 * each supported action path to the handler type that processes it and to a queue settings section
 * from ViewpointActionProcessorServiceConfig. Paths share the shape Viewpoint/area/1/object/verb.
 * Several verbs on one object share a single settings section, so editing a section affects every
 * action registered with it. Runs that list action instance ids are refused before any handler is
 * registered.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractMasterActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.CustomInterfaceeSub;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobMasterActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JobPhaseActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.MaterialUsageActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.OriginalEstimateActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrBatchActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrEmployeeActionHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.TimecardEntryBatchHandler;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction;
using Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.VendorActionHandler;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Linq;
using System.Threading;
using ApBatchActionHandler = Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApBatchActionHandler;
using ApTransactionEntryActionHandler = Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ApTransactionEntryActionHandler;
using JcBatchActionHandler = Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.JcBatchActionHandler;
using PoBatchActionHandler = Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchActionHandler;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    [ServiceRunner(ServiceName, typeof(ViewpointActionProcessorServiceConfig), typeof(ViewpointSystemConfig))]
    public class ViewpointActionProcessorService : QueuedActionHandlerApiService<ViewpointActionProcessorServiceConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Service name passed to the ServiceRunner attribute on this class.
        /// </summary>
        public const string ServiceName = "Viewpoint Action Processor";

        /// <summary>
        /// Both arguments go to the base constructor, which runs before any statement in this body.
        /// </summary>
        public ViewpointActionProcessorService(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // The null-conditional chain treats a missing run config, a null id array and an empty
            // array alike, so only a list with at least one id throws; for example, ["42"] throws
            // and [] does not.
            if (ServiceRunConfig?.ActionInstanceIds?.Any() == true)
            {
                throw new ObsoleteServiceUsageException("The Viewpoint Action Processor is not intended to be used with Service Run Job Configurations any longer. Please use the new Viewpoint Action By Instance Id Processor for this purpose.");
            }

            // Each call pairs a path with a handler type and a settings section; the three
            // employee verbs all use PrEmployeeConfig.
            RegisterHandlerForDataObjectAction<CreateEmployeeActionHandler>("Viewpoint/pr/1/employee/create", Config.PrEmployeeConfig);
            RegisterHandlerForDataObjectAction<UpdateEmployeeActionHandler>("Viewpoint/pr/1/employee/update", Config.PrEmployeeConfig);
            RegisterHandlerForDataObjectAction<UpdateStatusEmployeeActionHandler>("Viewpoint/pr/1/employee/updatestatus", Config.PrEmployeeConfig);
            RegisterHandlerForDataObjectAction<CreateVendorActionHandler>("Viewpoint/ap/1/vendor/create", Config.VendorConfig);
            RegisterHandlerForDataObjectAction<UpdateVendorActionHandler>("Viewpoint/ap/1/vendor/update", Config.VendorConfig);
            RegisterHandlerForDataObjectAction<CreateContractMasterActionHandler>("Viewpoint/jc/1/contractmaster/create", Config.ContractMasterConfig);
            RegisterHandlerForDataObjectAction<UpdateContractMasterActionHandler>("Viewpoint/jc/1/contractmaster/update", Config.ContractMasterConfig);
            RegisterHandlerForDataObjectAction<CreateJobPhaseActionHandler>("Viewpoint/jc/1/job_phase/create", Config.JobPhaseConfig);
            RegisterHandlerForDataObjectAction<UpdateJobPhaseActionHandler>("Viewpoint/jc/1/job_phase/update", Config.JobPhaseConfig);
            // Job master creation uses the createfull verb with a full-create handler; update and,
            // further down, updatestatus share JobMasterConfig with it.
            RegisterHandlerForDataObjectAction<CreateFullJobMasterActionHandler>("Viewpoint/jc/1/jobmaster/createfull", Config.JobMasterConfig);
            RegisterHandlerForDataObjectAction<UpdateJobMasterActionHandler>("Viewpoint/jc/1/jobmaster/update", Config.JobMasterConfig);
            RegisterHandlerForDataObjectAction<CreateOriginalEstimateActionHandler>("Viewpoint/jc/1/originalestimates/create", Config.OriginalEstimateConfig);
            RegisterHandlerForDataObjectAction<UpdateOriginalEstimateActionHandler>("Viewpoint/jc/1/originalestimates/update", Config.OriginalEstimateConfig);
            // update_many has its own handler but shares OriginalEstimateConfig with the single
            // create and update paths.
            RegisterHandlerForDataObjectAction<UpdateManyOriginalEstimateActionHandler>("Viewpoint/jc/1/originalestimates/update_many", Config.OriginalEstimateConfig);
            RegisterHandlerForDataObjectAction<UpdateStatusJobMasterActionHandler>("Viewpoint/jc/1/jobmaster/updatestatus", Config.JobMasterConfig);
            // The plain CreateBatchActionHandler and PostBatchActionHandler names serve the pr
            // batch paths; the ap, jc and po batch handlers share these class names and are
            // reached through the namespace aliases declared above.
            RegisterHandlerForDataObjectAction<CreateBatchActionHandler>("Viewpoint/pr/1/batch/create", Config.PrBatchConfig);
            RegisterHandlerForDataObjectAction<PostBatchActionHandler>("Viewpoint/pr/1/batch/post", Config.PrBatchConfig);
            // These ap batch paths use the ApBatchActionHandler alias, while the add_invoice path
            // below uses the separate ApTransactionEntryActionHandler alias and
            // TransactionEntryConfig.
            RegisterHandlerForDataObjectAction<ApBatchActionHandler.CreateBatchActionHandler>("Viewpoint/ap/1/trans_entry_batch/create", Config.ApBatchConfig);
            RegisterHandlerForDataObjectAction<ApBatchActionHandler.PostBatchActionHandler>("Viewpoint/ap/1/trans_entry_batch/post", Config.ApBatchConfig);
            // Material-use batches are created and posted under JcBatchConfig, whereas individual
            // material usage entries use MaterialUsageBatchConfig.
            RegisterHandlerForDataObjectAction<JcBatchActionHandler.CreateBatchActionHandler>("Viewpoint/jc/1/batch/create_mat_use", Config.JcBatchConfig);
            RegisterHandlerForDataObjectAction<JcBatchActionHandler.PostBatchActionHandler>("Viewpoint/jc/1/batch/post_mat_use", Config.JcBatchConfig);
            RegisterHandlerForDataObjectAction<CreateTimecardEntryBatchActionHandler>("Viewpoint/pr/1/timecardEntryBatch/create", Config.TimecardEntryBatchConfig);
            RegisterHandlerForDataObjectAction<UpdateTimecardEntryBatchActionHandler>("Viewpoint/pr/1/timecardEntryBatch/update", Config.TimecardEntryBatchConfig);
            RegisterHandlerForDataObjectAction<CreateMaterialUsageActionHandler>("Viewpoint/jc/1/materialusage/create", Config.MaterialUsageBatchConfig);
            RegisterHandlerForDataObjectAction<UpdateMaterialUsageActionHandler>("Viewpoint/jc/1/materialusage/update", Config.MaterialUsageBatchConfig);
            RegisterHandlerForDataObjectAction<ApTransactionEntryActionHandler.AddInvoiceActionHandler>("Viewpoint/ap/1/transactionentry/add_invoice", Config.TransactionEntryConfig);
            // Every po path, covering entry add, update and remove and batch create and post,
            // shares PoBatchConfig, though the registrations are interleaved.
            RegisterHandlerForDataObjectAction<AddPurchaseOrderEntryActionHandler>("Viewpoint/po/1/po_batch_entries/add", Config.PoBatchConfig);
            RegisterHandlerForDataObjectAction<PoBatchActionHandler.CreateBatchActionHandler>("Viewpoint/po/1/po_batch/create", Config.PoBatchConfig);
            RegisterHandlerForDataObjectAction<UpdatePurchaseOrderEntryActionHandler>("Viewpoint/po/1/po_batch_entries/update", Config.PoBatchConfig);
            RegisterHandlerForDataObjectAction<PoBatchActionHandler.PostBatchActionHandler>("Viewpoint/po/1/po_batch/post", Config.PoBatchConfig);
            // The ciesub linked-jobs path has its own eSubLinkedJobConfig section.
            RegisterHandlerForDataObjectAction<CreateeSubLinkedJobsActionHandler>("Viewpoint/ciesub/1/esublinkedjobs/create", Config.eSubLinkedJobConfig);
            RegisterHandlerForDataObjectAction<RemovePurchaseOrderEntryActionHandler>("Viewpoint/po/1/po_batch_entries/remove", Config.PoBatchConfig);
            // Change orders take their settings from ContractChangeOrdersConfig, kept apart from
            // ContractMasterConfig.
            RegisterHandlerForDataObjectAction<CreateContractChangeOrderActionHandler>("Viewpoint/jc/1/change_order/create", Config.ContractChangeOrdersConfig);
        }
    }
}
