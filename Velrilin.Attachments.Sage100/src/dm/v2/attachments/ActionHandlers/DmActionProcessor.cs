/*
 * Runs queued attachment-add actions for sage100/dm/2. The service is registered under the action
 * processor name, and its constructor binds AddAttachmentsActionHandler to the attachments/add
 * route. Whether queued events for that route are processed comes from the Enable_add switch in
 * DmActionProcessorConfig, whose constructor pre-builds the nested sections.
 */
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Autofac;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.SystemInterfaces.dm._2.attachments.@add;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace Velrilin.Attachments.Sage100.dm.v2.attachments.ActionHandlers
{
    [ServiceRunner(ServiceRunnerName, typeof(DmActionProcessorConfig), typeof(Sage100SystemConfig))]
    public class DmActionProcessor : QueuedActionHandlerApiServiceV2<DmActionProcessorConfig, Sage100SystemConfig>
    {
        public const string ServiceRunnerName = DmConstants.ActionProcessorName;
        
        public DmActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken, System.Net.Http.IHttpClientFactory httpClientFactory, GnetLogger.ILogger logger) : base(jobContext, cancellationToken, httpClientFactory, logger)
        {
            var addAttachmentsAction = DmConstants.attachments.actions.add;

            RegisterHandlerForDataObjectAction<AddAttachmentsActionHandler>(
                addAttachmentsAction, 
                new QueuedActionHandlerConfig 
                { 
                    ProcessQueuedEvent = base.Config?.ApiConfig?.attachments?.Enable_add ?? false
                }
            );
        }
    }

    public class DmActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Pre-creating ApiConfig and attachments gives a new config non-null sections with
        /// Enable_add false.
        /// </summary>
        public DmActionProcessorConfig()
        {
            ApiConfig = new Api
            {
                attachments = new attachments()
            };
        }
        [ServiceConfigSchema.Attributes.Title("sage100/dm/2")]
        public Api ApiConfig { get; set; }

        public class attachments
        {
            [ServiceConfigSchema.Attributes.Description("sage100/dm/2/attachments/add")]
            public bool Enable_add { get; set; }
        }
        public class Api
        {
            [ServiceConfigSchema.Attributes.Title("Attachments")]
            public attachments attachments { get; set; }
        }
    }
}
