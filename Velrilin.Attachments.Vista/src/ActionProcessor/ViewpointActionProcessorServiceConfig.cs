/*
 * Holds one QueuedActionHandlerConfig per group of actions; ViewpointActionProcessorService passes
 * each section when registering its handlers, and the Title attributes label the sections in the
 * settings schema. Several sections serve more than one action path, so one section's values apply
 * to every action that shares it.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public class ViewpointActionProcessorServiceConfig : QueuedActionHandlerServiceConfig
    {
        /// <summary>
        /// Used for employee create, update and updatestatus.
        /// </summary>
        [Title("PR Employee Action Configuration")]
        public QueuedActionHandlerConfig PrEmployeeConfig { get; set; }

        [Title("Job Master Action Configuration")]
        public QueuedActionHandlerConfig JobMasterConfig { get; set; }

        [Title("Job Phase Action Configuration")]
        public QueuedActionHandlerConfig JobPhaseConfig { get; set; }

        [Title("Contract Master Action Configuration")]
        public QueuedActionHandlerConfig ContractMasterConfig { get; set; }

        [Title("Vendor Action Configuration")]
        public QueuedActionHandlerConfig VendorConfig { get; set; }

        /// <summary>
        /// Shared by the create, update and update_many paths.
        /// </summary>
        [Title("Original Estimate Configuration")]
        public QueuedActionHandlerConfig OriginalEstimateConfig { get; set; }

        [Title("Contract Change Orders Configuration")]
        public QueuedActionHandlerConfig ContractChangeOrdersConfig { get; set; }

        [Title("Batch Action Configuration for Pr batches")]
        public QueuedActionHandlerConfig PrBatchConfig { get; set; }

        [Title("Batch Action Configuration for Ap batches")]
        public QueuedActionHandlerConfig ApBatchConfig { get; set; }

        [Title("Batch Action Configuration for Jc batches")]
        public QueuedActionHandlerConfig JcBatchConfig { get; set; }

        [Title("Timecard Entry Batch Configuration")]
        public QueuedActionHandlerConfig TimecardEntryBatchConfig { get; set; }

        /// <summary>
        /// Used for materialusage create and update, not for the jc mat_use batch paths, which use
        /// JcBatchConfig.
        /// </summary>
        [Title("Material Usage Configuration")]
        public QueuedActionHandlerConfig MaterialUsageBatchConfig { get; set; }

        [Title("Transaction Entry Configuration")]
        public QueuedActionHandlerConfig TransactionEntryConfig { get; set; }

        /// <summary>
        /// Shared by po batch create and post and by po batch entry add, update and remove.
        /// </summary>
        [Title("Batch Action Configuration for Po batches")]
        public QueuedActionHandlerConfig PoBatchConfig { get; set; }

        [Title("eSub Linked Job Configuration")]
        public QueuedActionHandlerConfig eSubLinkedJobConfig { get; set; }
    }
}
