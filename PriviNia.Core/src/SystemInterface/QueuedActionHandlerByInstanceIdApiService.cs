/*
 * Handles a fixed list of action instance IDs taken from the job's run configuration. It first
 * fetches every listed action and keeps those still Queued, then matches each to exactly one
 * registered handler by data object and action code. It runs that handler in a child Autofac scope
 * and PUTs the outcome back as Successful or Failed. A failed fetch, a null handler result or a
 * failed PUT throws and ends the run after logging. Zero or several matching handlers only skip
 * that action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    [Obsolete("Use QueuedActionHandlerApiService instead.")]
    public abstract class QueuedActionHandlerByInstanceIdApiService<TConfig, TSystemConfig, TServiceRunConfig> :
        ServiceRunner<TConfig, TSystemConfig>
        where TConfig : QueuedActionHandlerServiceConfig where TSystemConfig : SystemConfigBase where TServiceRunConfig : class, IActionProcessorServiceRunConfig, new()
    {
        /// <summary>
        /// Kept so that RunAsync can create its named client with the job header on each run.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Read once at construction; it stays null when the job context has no run configuration
        /// provider.
        /// </summary>
        public TServiceRunConfig ServiceRunConfig { get; }
        private List<QueuedActionHandlerInfo> QueuedActionHandlers { get; } = new();

        protected QueuedActionHandlerByInstanceIdApiService(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            ServiceRunConfig = jobContext.JobRunConfigurationProvider?.ConfigurationAs<TServiceRunConfig>();
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        /// <summary>
        /// As in the other service, a null config drops the registration without error, and the
        /// handler constraint limits T to IQueuedActionHandler.
        /// </summary>
        protected void RegisterHandlerForDataObjectAction<T>(string dataObjectActionEndpoint, QueuedActionHandlerConfig config) where T : IQueuedActionHandler
        {
            if (config == null)
            {
                return;
            }

            QueuedActionHandlers.Add(new QueuedActionHandlerInfo(typeof(T), config, new ActionPath(dataObjectActionEndpoint)));
        }

        /// <summary>
        /// Works in two phases. All IDs are fetched first, so one failed fetch throws before any
        /// handler has run. Non-Queued actions and actions without a handler are counted as
        /// skipped, while ambiguous or invalid handlers are logged but counted in neither total.
        /// </summary>
        public override async Task RunAsync()
        {
            Log.Info("Started processing queued actions.");

            // The client is created per run from the factory's "AppNetwork" configuration and tags
            // every request with this job's ID.
            var appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");
            appNetworkClient.DefaultRequestHeaders.Add("x-context-service-runner-job-id", JobId.ToString());

            var skippedQueuedActionCount = 0;
            var handledQueuedActionCount = 0;

            try
            {
                // The trailing slash lets each ID be appended directly, e.g. appnetwork/actions/
                // followed by the GUID.
                var apiEndpointUrl = $"appnetwork/actions/";

                var queuedActions = new List<QueuedAction>();

                foreach (var actionInstanceId in ServiceRunConfig.ActionInstanceIds)
                {
                    var actionGetResult = await appNetworkClient.GetAsync(apiEndpointUrl + actionInstanceId);

                    // Any non-success status aborts the run.
                    if (!actionGetResult.IsSuccessStatusCode)
                    {
                        throw new InvalidOperationException($"Request failed with status {actionGetResult.StatusCode} while getting queued action : ActionInstanceId : {actionInstanceId}");
                    }

                    var queuedAction = await actionGetResult.Content.ReadAsAsync<QueuedAction>();

                    // Status is a string compared with the enum name, so an action handled
                    // meanwhile by another runner is counted as skipped.
                    if (queuedAction.Status == ActionStatus.Queued.ToString())
                    {
                        queuedActions.Add(queuedAction);
                    }
                    else
                    {
                        Log.Warn($"Action Instance Id : {actionInstanceId} was not in a Queued state at the time Processing. Another Action Handler may have already processed this record.");
                        skippedQueuedActionCount++;
                    }
                }
                
                foreach (var queuedActionNew in queuedActions)
                {
                    var handlersForDataObjectAction = QueuedActionHandlers.Where(h =>
                                                                                     h.QueuedActionHandlerConfig.ProcessQueuedEvent &&
                                                                                     h.DataObjectActionEndpoint.DataObjectCode == queuedActionNew.DataObjectCode &&
                                                                                     h.DataObjectActionEndpoint.ActionCode == queuedActionNew.ActionCode).ToArray();

                    if (!handlersForDataObjectAction.Any())
                    {
                        skippedQueuedActionCount++;
                        continue;
                    }

                    if (handlersForDataObjectAction.Length > 1)
                    {
                        Log.Warn($"Multiple matching handlers found. The queued action will not be processed.");
                        continue;
                    }

                    var handlerInfo = handlersForDataObjectAction.Single();
                    // The Guid ID is turned into a string here and parsed back inside
                    // GetActionInstance.
                    var queuedAction = GetActionInstance(queuedActionNew.Id.ToString(), queuedActionNew.Data, handlerInfo.DataObjectActionEndpoint);

                    if (!typeof(IQueuedActionHandler).IsAssignableFrom(handlerInfo.HandlerType))
                    {
                        Log.Warn($"Invalid configuration - handler type {handlerInfo.HandlerType.Name} does not implement {nameof(IQueuedActionHandler)}.");
                        continue;
                    }

                    #region Invoking the Custom code for handling action.

                    // One scope per action, disposed after the PUT, so handler dependencies do not
                    // outlive their action.
                    using (var scope = JobContext.GetLifetimeScope().BeginLifetimeScope(c =>
                    {
                        c.RegisterType(handlerInfo.HandlerType).AsSelf();
                        c.RegisterInstance(handlerInfo.QueuedActionHandlerConfig).AsSelf().As<QueuedActionHandlerConfig>();
                        c.RegisterInstance(Config).AsSelf();
                        // Unlike the other service, SystemConfig is registered without a null
                        // check.
                        c.RegisterInstance(SystemConfig).AsSelf();
                    }))
                    {
                        var handler = (IQueuedActionHandler)scope.Resolve(handlerInfo.HandlerType);
                        // Any exception from the handler is not caught per action; it reaches the
                        // outer catch and ends the whole run.
                        var result = await handler.HandleQueuedActionAsync(queuedAction, CancellationToken);

                        if (result == null)
                        {
                            throw new InvalidOperationException("A handler returned null, while processing " +
                                                                $"Action Instance ID {queuedAction.ActionInstanceId}.");
                        }

                        var actionEndpointUrl = "appnetwork/actions/" + queuedAction.ActionInstanceId.ToString();

                        // Only a Failed outcome maps to Failed status, and every other outcome
                        // type is sent as Successful.
                        var requestBody = new
                        {
                            status = result.Type == QueuedActionHandlerOutcomeType.Failed
                                ? ActionStatus.Failed.ToString()
                                : ActionStatus.Successful.ToString(),

                            resultContent = result.Data,
                            cacheChanges = result.CacheChanges
                        };

                        var request = await appNetworkClient.PutAsJsonAsync(actionEndpointUrl, requestBody);

                        if (request.IsSuccessStatusCode)
                        {
                            Log.Info($"Action {queuedAction.ActionInstanceId} {requestBody.status}. Results updated successfully.");
                            handledQueuedActionCount++;
                            continue;
                        }

                        var responseBody = "<No content>";

                        try
                        {
                            responseBody = await request.RequestResponseToStringAsync();
                        }
                        catch (Exception error)
                        {
                            // This error goes to the console rather than to Log, and the
                            // placeholder below replaces the body in the message.
                            Console.WriteLine(error);
                            responseBody = "<Error getting response>";
                        }

                        // A failed PUT ends the run, leaving the remaining queued actions
                        // unhandled.
                        throw new InvalidOperationException("A handler returned data, but an error was encountered when trying to update the " +
                                                            $"Action Instance ID {queuedAction.ActionInstanceId}.{Environment.NewLine} " +
                                                            $"Response: {request.StatusCode}{Environment.NewLine}" +
                                                            $"ResponseBody:{Environment.NewLine}{responseBody}");
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Log.Error("An error occurred during event processing.", ex);
                // The error is logged and rethrown, so the summary below is written only for a run
                // that completed.
                throw;
            }

            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled. " +
                     $"{skippedQueuedActionCount} queued actions were skipped.");
        }

        /// <summary>
        /// TryParse leaves Guid.Empty when parsing fails, but the caller passes Guid.ToString,
        /// which parses back. SubscriberId, Keys and PartnerSystem are not set here.
        /// </summary>
        protected ActionInstance GetActionInstance(string actionInstanceId, JToken actionData, ActionPath dataObjectPointer)
        {
            Guid.TryParse(actionInstanceId, out var actionInstanceIdGuid);

            return new ActionInstance
            {
                ActionInstanceId = actionInstanceIdGuid,
                InputJson = JsonConvert.SerializeObject(actionData),
                DataObjectAction = new DataObjectAction
                {
                    UrlPart = dataObjectPointer.ActionCode,
                    DataObject = new DataObject
                    {
                        UrlPart = dataObjectPointer.DataObjectCode,
                        SystemInterface = new Velrilin.Core.InterfaceSystem.SystemInterface
                        {
                            Code = dataObjectPointer.SystemInterfaceCode,
                            Version = dataObjectPointer.SystemInterfaceVersion
                        }
                    }
                }
            };
        }
    }
}
