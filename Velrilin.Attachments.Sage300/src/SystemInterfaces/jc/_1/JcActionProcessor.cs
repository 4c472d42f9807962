/*
 * Registers queued action handlers for commitment changes, commitment attachments, change-order
 * attachments and the current-transaction cache refresh, each under a fixed action path string,
 * and defines the config that switches them on. The constructor reads Config after the base
 * constructor has run and copies its flags into a separate settings object for each handler at
 * registration time. Each flag is read through null-conditional access with a false fallback, so a
 * missing section still registers the handler but leaves ProcessQueuedEvent off. The config class
 * builds every section up front, so each flag starts false.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitment_change_orders.add_attachment;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments.add_attachment;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments.change;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.jct_current_transaction.refresh_cache;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    [ServiceRunner("sage300/jc/1 Action Processor", typeof(JcActionProcessorConfig), typeof(ConfigModels.Sage300SystemConfig))]
    public class JcActionProcessor : QueuedActionHandlerApiServiceV2<JcActionProcessorConfig, ConfigModels.Sage300SystemConfig>
    {
        public JcActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // The change handler gets the base QueuedActionHandlerConfig, so only
            // ProcessQueuedEvent is set; an absent or false Enable_change leaves it false.
            this.RegisterHandlerForDataObjectAction<ChangeCommitmentsActionHandler>(
                "sage300/jc/1/commitments/change",
                new QueuedActionHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Commitment?.Enable_change ?? default
                }
            );

            // Attachment handlers take AddAttachmentHandlerConfig so SkipDatabaseUpdate is passed
            // with the enable flag; both values come from the Commitment section.
            this.RegisterHandlerForDataObjectAction<CommitmentAddAttachHandler>(
                "sage300/jc/1/commitments/add_attachment",
                new ConfigModels.AddAttachmentHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Commitment?.Enable_add_attachment ?? default,
                    SkipDatabaseUpdate = Config?.ApiConfig?.Commitment?.SkipDatabaseUpdate ?? default
                });

            this.RegisterHandlerForDataObjectAction<JctRefreshCacheHandler>(
                    "sage300/jc/1/jct_current_transact/refresh_cache",
                    new QueuedActionHandlerConfig
                    {
                        ProcessQueuedEvent = Config?.ApiConfig?.JctCurrentTransactions?.Enable_refresh_cache ?? default
                    }
                );

            // Reads the CommitmentCo section, which is separate from Commitment, so commitment and
            // change-order attachments are enabled and told to skip updates independently.
            this.RegisterHandlerForDataObjectAction<CommitmentCoAddAttachmentHandler>(
                "sage300/jc/1/commitment_co/add_attachment",
                new ConfigModels.AddAttachmentHandlerConfig
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.CommitmentCo?.Enable_add_attachment ?? default,
                    SkipDatabaseUpdate = Config?.ApiConfig?.CommitmentCo?.SkipDatabaseUpdate ?? default
                });
        }
    }

    public class JcActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        [Title("sage300/jc/1")]
        public Api ApiConfig { get; set; }

        public JcActionProcessorConfig()
        {
            // Filling every section here lets the processor's null-conditional chains reach real
            // objects for a default config; each bool then starts false.
            ApiConfig = new Api
            {
                Commitment = new Commitment(),
                JctCurrentTransactions = new JctCurrentTransactions(),
                CommitmentCo = new CommitmentCo()
            };
        }

        public class Api
        {
            [Title("Commitments")]
            public Commitment Commitment { get; set; }

            [Title("Jct Current Transactions")]
            public JctCurrentTransactions JctCurrentTransactions { get; set; }

            [Title("Commitment Change Orders")]
            public CommitmentCo CommitmentCo { get; set; }
        }

        public class Commitment
        {
            [Description("sage300/jc/1/commitments/change")]
            public bool Enable_change { get; set; }

            [Description("sage300/jc/1/commitments/add_attachment")]
            public bool Enable_add_attachment { get; set; }

            /// <summary>
            /// Passed as SkipDatabaseUpdate only to the commitment add-attachment registration,
            /// never to the change handler.
            /// </summary>
            [Title("Skip database update?"), Description("This will prevent us from updating the Sage 300 database with the file link.")]
            public bool SkipDatabaseUpdate { get; set; }
        }

        public class JctCurrentTransactions
        {
            [Description("sage300/jc/1/jct_current_transact/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }
        }

        public class CommitmentCo
        {
            [Description("sage300/jc/1/commitment_change_orders/add_attachment")]
            public bool Enable_add_attachment { get; set; }
            
            /// <summary>
            /// Passed only to the change-order attachment registration; it has no effect on the
            /// commitment attachment handler.
            /// </summary>
            [Title("Skip database update?"), Description("This will prevent us from updating the Sage 300 database with the file link.")]
            public bool SkipDatabaseUpdate { get; set; }
        }
    }
}
