/*
 * Runs queued actions from the app network API through registered handler types, in one of three
 * modes chosen from the run configuration. The modes are a sweep of every queued action per system
 * interface, a fixed list of action instance IDs, or a dequeue loop that stops after 50 successes.
 * Subclasses fill a shared handler list before RunAsync. Each action must match exactly one
 * handler whose config enables queued processing, by data object code and action code. That
 * handler is resolved from a child Autofac scope and run, and its outcome is written back by a PUT
 * that marks the action Successful or Failed, while a Terminate outcome throws and ends the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    [Obsolete("Use QueuedActionHandlerApiServiceV2 instead")]
    public abstract class QueuedActionHandlerApiService<TConfig, TSystemConfig> :
        ServiceRunner<TConfig, TSystemConfig, QueuedActionHandlerServiceRunConfig>
        where TConfig : QueuedActionHandlerServiceConfig where TSystemConfig : SystemConfigBase
    {
        /// <summary>
        /// One client serves every GET, POST and PUT in this class, and each request carries the
        /// job ID header added in the constructor.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Filled by RegisterHandlerForDataObjectAction and read by HandleAction and
        /// HandleActionsInActionQueueAsync, so registration has to happen before RunAsync.
        /// </summary>
        private List<QueuedActionHandlerInfo> QueuedActionHandlers { get; } = new();
        /// <summary>
        /// Counts only actions that HandleAction reports as handled, so failures do not use up the
        /// cap in HandleRtapV2.
        /// </summary>
        private const int RtapActionsHandledThreshold = 50;

        [Obsolete("Used for backwards compatibility with existing implemented services. Use the other constructor instead.")]
        protected QueuedActionHandlerApiService(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // The factory comes from the job's lifetime scope, because this constructor receives
            // none.
            _httpClient = jobContext.GetLifetimeScope().Resolve<IHttpClientFactory>().CreateAppNetworkClient();
            _httpClient.DefaultRequestHeaders.Add("x-context-service-runner-job-id", JobId.ToString());
        }

        protected QueuedActionHandlerApiService(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, logger)
        {
            _httpClient = httpClientFactory.CreateAppNetworkClient();
            _httpClient.DefaultRequestHeaders.Add("x-context-service-runner-job-id", JobId.ToString());
        }

        /// <summary>
        /// A null config drops the registration without error, so that action then finds no
        /// handler. Two registrations for the same data object and action codes both match later,
        /// which makes that action be skipped as ambiguous.
        /// </summary>
        public void RegisterHandlerForDataObjectAction<T>(string dataObjectActionEndpoint, QueuedActionHandlerConfig config) where T : IQueuedActionHandler
        {
            if (config == null)
            {
                return;
            }

            QueuedActionHandlers.Add(new QueuedActionHandlerInfo(typeof(T), config, new ActionPath(dataObjectActionEndpoint)));
        }
        
        /// <summary>
        /// A null run config or IsRtap false selects the full queue sweep. RTAP version 1 handles
        /// the IDs listed in the run config, version 2 dequeues from the server, and any other
        /// version throws, e.g. Version 3 raises ArgumentException.
        /// </summary>
        public override Task RunAsync()
        {
            // Backwards compatibility. Stock queued event handler.
            if (ServiceRunConfig == null)
                return HandleActionsInActionQueueAsync();

            if (!ServiceRunConfig.IsRtap) 
                return HandleActionsInActionQueueAsync();
            
            Log.Info($"Running as RTAP v{ServiceRunConfig.Version} for action path '{ServiceRunConfig.ActionPath}'");
            
            if (ServiceRunConfig.Version == 1)
                return HandleActionsAsync();

            if (ServiceRunConfig.Version == 2)
                return HandleRtapV2(ServiceRunConfig.ActionPath);

            throw new ArgumentException($"Rtap version {ServiceRunConfig.Version} not supported", "Version");
        }
        
        /// <summary>
        /// Each pass POSTs the action path and organization ID to the job's dequeue endpoint and
        /// hands the returned ActionInstanceId to HandleAction. A 204 means the queue is empty, and
        /// any other non-200 is logged and ends the loop. Only true results count, so with 50
        /// successes the loop stops while actions may remain; if every action fails, it runs until
        /// a 204 or an error.
        /// </summary>
        private async Task HandleRtapV2(string actionPath)
        { 
            var handledQueuedActionCount = 0;
            
            do
            {
               var response = await _httpClient.PostAsJsonAsync(
                    $"appnetwork/actions/dequeue/{JobContext.JobId}",
                    new
                    {
                        actionPath,
                        organizationId = OrganizationContext.GetOrganizationId(),
                    }).ConfigureAwait(false);

               if (response.StatusCode == HttpStatusCode.NoContent)
               {
                   // no more actions,
                   break;
               }
               else if (response.StatusCode != HttpStatusCode.OK)
               {
                   // The body is read only to put it in the log.
                   Log.Error($"Non successful ({response.StatusCode}) response while trying to dequeue action: {await response.Content.ReadAsStringAsync().ConfigureAwait(false)}");
                   break;
               }
                
               var responseBody = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
               // The 200 body has to deserialize to an object carrying ActionInstanceId, because
               // the next line reads it without a null check.
               var dequeuedActionResponse = JsonConvert.DeserializeObject<DequeuedActionResponse>(responseBody);

               if (await HandleAction(dequeuedActionResponse.ActionInstanceId))
                   handledQueuedActionCount += 1;
            
            } while (handledQueuedActionCount < RtapActionsHandledThreshold);
            
            // The loop can only end with the count at 50 through its own condition, so this
            // message appears only when the cap stopped it.
            if (handledQueuedActionCount >= RtapActionsHandledThreshold)
                Log.Info($"Service processing threshold ({RtapActionsHandledThreshold}) reached, exiting handler");
            
            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled successfully.");
        }

        /// <summary>
        /// Version 1 handles the run config's ID list one at a time. A false result is just not
        /// counted, and the next ID is still tried.
        /// </summary>
        private async Task HandleActionsAsync()
        {
            var handledQueuedActionCount = 0;
            
            foreach (var actionInstanceId in ServiceRunConfig.ActionInstanceIds)
            {
                if (await HandleAction(actionInstanceId))
                    handledQueuedActionCount += 1;
            }
            
            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled successfully.");
        }
        
        /// <summary>
        /// Returns true only if the action is fetched, is still Queued, matches exactly one
        /// handler, the handler runs without throwing, and the closing PUT succeeds. Every other
        /// path logs and returns false, except a Terminate outcome, which throws to the caller.
        /// </summary>
        private async Task<Boolean> HandleAction(Guid actionInstanceId)
        {
            var actionGetResult = await _httpClient.GetWithRetryAsync($"appnetwork/actions/{actionInstanceId}");

            if (!actionGetResult.IsSuccessStatusCode)
            {
                Log.Error($"Could not retrieve the queued action  : {actionInstanceId}");
                return false;
            }
            
            var queuedActionsResponse = await actionGetResult.Content.ReadAsAsync<QueuedAction>();
            // Status arrives as a string and is compared with the enum name, so an action already
            // moved on by another handler is left alone.
            if (queuedActionsResponse.Status != ActionStatus.Queued.ToString())
            {
                Log.Warn($"Action with ID {actionInstanceId} was not in a Queued state at the time of processing. " +
                    "Another Action Handler may have already processed this record.");
                return false;
            }

            // Unlike the sweep, the match runs across all registered handlers, without grouping by
            // partner system or interface version.
            var handlersForDataObjectAction = QueuedActionHandlers.Where(h =>
                                                                            h.QueuedActionHandlerConfig.ProcessQueuedEvent &&
                                                                            h.DataObjectActionEndpoint.DataObjectCode == queuedActionsResponse.DataObjectCode &&
                                                                            h.DataObjectActionEndpoint.ActionCode == queuedActionsResponse.ActionCode).ToArray();

            if (!handlersForDataObjectAction.Any())
            {
                Log.Error($"No handlers found to process action instance {actionInstanceId} ({queuedActionsResponse.DataObjectCode}/{queuedActionsResponse.ActionCode})");
                return false;
            }

            if (handlersForDataObjectAction.Length > 1)
            {
                Log.Warn($"Multiple matching handlers found. The queued action {actionInstanceId} ({queuedActionsResponse.DataObjectCode}/{queuedActionsResponse.ActionCode}) will not be processed.");
                return false;
            }

            var handlerInfo = handlersForDataObjectAction.Single();

            // Guards the cast in HandleQueuedActionAsync, where a mismatched type is logged and
            // the action is left open.
            if (!typeof(IQueuedActionHandler).IsAssignableFrom(handlerInfo.HandlerType))
            {
                Log.Warn($"Invalid configuration - handler type {handlerInfo.HandlerType.Name} does not implement {nameof(IQueuedActionHandler)}.");
                return false;
            }

            // The same ActionInstance is passed to the handler and then to CloseActionAsync, which
            // takes the ID for the PUT from it.
            var actionInstance = GetActionInstance(queuedActionsResponse, handlerInfo.DataObjectActionEndpoint);
            
            QueuedActionHandlerOutcome result;

            // Anything thrown while scoping, resolving or running the handler ends here, including
            // a missing SystemConfig or a null result. The action is then not closed and stays as
            // the server left it.
            try
            {
                result = await HandleQueuedActionAsync(handlerInfo, actionInstance);
            }
            catch (Exception ex)
            {
                Log.Error($"An error occurred when handling an action with ID {actionInstanceId}.", ex);
                return false;
            }

            // Terminate leaves the action unclosed and throws the outcome data's text up through
            // RunAsync. In the version 2 loop this also stops further dequeuing.
            if (result.Type == QueuedActionHandlerOutcomeType.Terminate)
            {
                throw new Exception(result.Data.ToString());
            }

            var (successful, message) = await CloseActionAsync(actionInstance, result);

            if (successful)
            {
                Log.Info($"Action with ID {actionInstanceId} closed successfully.");
                return true;
            }

            Log.Error($"Action with ID {actionInstanceId} failed to close. Message: {message}"); 
            return false;
        }


        /// <summary>
        /// Handlers are grouped by partner system, interface code and version, and every queued
        /// action of each group is fetched page by page before any of them is handled. A failed
        /// page fetch or a Terminate outcome is logged and rethrown, which stops all remaining
        /// groups. Handler errors and failed closes are only logged, and the loop goes on.
        /// </summary>
        public async Task HandleActionsInActionQueueAsync()
        {
            Log.Info("Started processing actions in the action queue.");
            var skippedQueuedActionCount = 0;
            var handledQueuedActionCount = 0;


            try
            {
                // The anonymous key compares by value, so handlers sharing all three parts share
                // one queue query.
                var queuedActionHandlersByInterfaceVersion = QueuedActionHandlers.GroupBy(h => new { h.DataObjectActionEndpoint.PartnerSystemCode, h.DataObjectActionEndpoint.SystemInterfaceCode, h.DataObjectActionEndpoint.SystemInterfaceVersion });

                foreach (var actionHandlerGroup in queuedActionHandlersByInterfaceVersion)
                {
                    var systemInterface = $"{actionHandlerGroup.Key.PartnerSystemCode}/{actionHandlerGroup.Key.SystemInterfaceCode}/{actionHandlerGroup.Key.SystemInterfaceVersion}";

                    // Built from the group key, e.g. partner "P", interface "I" and version "1"
                    // query the subscriber path ending in P/I/1/actions/queued.
                    var apiEndpointUrl = $"appnetwork/subscribers/{OrganizationId}/{systemInterface}/actions/queued" //Retrieve all queued events that are queued for handling
                        ;

                    var queuedActions = new List<QueuedAction>();

                    // Follows each page's Next link until it is null, gathering every page in
                    // memory before handling starts.
                    while (apiEndpointUrl != null)
                    {
                        var actionGetResult = await _httpClient.GetAsync(apiEndpointUrl);

                        if (!actionGetResult.IsSuccessStatusCode)
                        {
                            throw new InvalidOperationException($"An error was encountered when getting queued actions from the AppNetwork API for System Interface {systemInterface}. " +
                                                                $"Status Code: {actionGetResult.StatusCode}. Response: {await actionGetResult.RequestResponseToStringAsync()}");
                        }

                        var queuedActionsPage = await actionGetResult.Content.ReadAsAsync<QueuedActions>();
                        queuedActions.AddRange(queuedActionsPage.Data);
                        apiEndpointUrl = queuedActionsPage.Next;
                    }

                    foreach (var queuedActionNew in queuedActions)
                    {
                        // Matching is limited to handlers of the current group, so the same codes
                        // under another interface version never match here.
                        var handlersForDataObjectAction = actionHandlerGroup.Where(h =>
                                                                             h.QueuedActionHandlerConfig.ProcessQueuedEvent &&
                                                                             h.DataObjectActionEndpoint.DataObjectCode == queuedActionNew.DataObjectCode &&
                                                                             h.DataObjectActionEndpoint.ActionCode == queuedActionNew.ActionCode).ToArray();

                        if (!handlersForDataObjectAction.Any())
                        {
                            // Only a missing handler adds to the skipped count. Ambiguous matches,
                            // invalid types, handler errors and failed closes appear in neither
                            // count.
                            skippedQueuedActionCount++;
                            continue;
                        }

                        if (handlersForDataObjectAction.Length > 1)
                        {
                            Log.Warn($"Multiple matching handlers found. The queued action {queuedActionNew.Id} ({queuedActionNew.DataObjectCode}/{queuedActionNew.ActionCode}) will not be processed.");
                            continue;
                        }

                        var handlerInfo = handlersForDataObjectAction.Single();
                        var queuedAction = GetActionInstance(queuedActionNew, handlerInfo.DataObjectActionEndpoint);

                        if (!typeof(IQueuedActionHandler).IsAssignableFrom(handlerInfo.HandlerType))
                        {
                            Log.Warn($"Invalid configuration - handler type {handlerInfo.HandlerType.Name} does not implement {nameof(IQueuedActionHandler)}.");
                            continue;
                        }

                        QueuedActionHandlerOutcome result;

                        try
                        {
                            result = await HandleQueuedActionAsync(handlerInfo, queuedAction);
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"An error occurred when handling an action with ID {queuedAction.ActionInstanceId}.", ex);
                            continue;
                        }

                        if (result.Type == QueuedActionHandlerOutcomeType.Terminate)
                        {
                            // Caught by the outer catch below, logged and rethrown, so no later
                            // action in this or any further group is handled.
                            throw new Exception(result.Data.ToString());
                        }

                        var (successful, message) = await CloseActionAsync(queuedAction, result);

                        if (successful)
                        {
                            handledQueuedActionCount++;
                            continue;
                        }

                        // A failed close logs the message built by CloseActionAsync and moves to
                        // the next action.
                        Log.Error(message);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("An error occurred during event processing.", ex);
                // Rethrowing keeps the original stack, and the summary below is not logged for a
                // failed run.
                throw;
            }

            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled. " +
                     $"{skippedQueuedActionCount} queued actions were skipped.");
        }

        /// <summary>
        /// A Failed outcome is sent as Failed status and every other type as Successful, with the
        /// outcome's data and cache changes as the body. Returns (true, null) on success, or false
        /// with a message holding the status code and response body.
        /// </summary>
        private async Task<(bool, string)> CloseActionAsync(ActionInstance queuedAction, QueuedActionHandlerOutcome outcome)
        {
            var apiEndpointUrl = "appnetwork/actions/" + queuedAction.ActionInstanceId.ToString();

            var requestBody = new
            {
                status = outcome.Type == QueuedActionHandlerOutcomeType.Failed
                    ? ActionStatus.Failed.ToString()
                    : ActionStatus.Successful.ToString(),

                resultContent = outcome.Data,
                cacheChanges = outcome.CacheChanges
            };

            var request = await _httpClient.PutAsJsonAsync(apiEndpointUrl, requestBody);

            if (request.IsSuccessStatusCode)
            {
                Log.Info($"Action {queuedAction.ActionInstanceId} {requestBody.status}. Results updated successfully.");
                return (true, null);
            }

            string responseBody;

            try
            {
                // If reading the body fails, a placeholder takes its place so the error message
                // can still be returned.
                responseBody = await request.RequestResponseToStringAsync();
            }
            catch (Exception error)
            {
                Log.Error("An error occurred when getting the failed response body.", error);
                responseBody = "<Error getting response>";
            }

            return (false, $"A handler returned data, but an error was encountered when trying to update the " +
                $"Action Instance ID {queuedAction.ActionInstanceId}.{Environment.NewLine} " +
                $"Response: {request.StatusCode}{Environment.NewLine}" +
                $"ResponseBody:{Environment.NewLine}{responseBody}");
        }

        /// <summary>
        /// Each call builds a child scope registering the handler type, its config both as its own
        /// type and as the base config, Config and SystemConfig. It resolves the handler and runs
        /// it with the run's token. The null SystemConfig check sits inside the registration
        /// lambda, so it throws when the scope is built, before any handler exists. Disposing the
        /// scope after the call also disposes what the handler resolved from it.
        /// </summary>
        private async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(QueuedActionHandlerInfo queuedActionHandlerInfo, ActionInstance queuedAction)
        {
            using (var scope = JobContext.GetLifetimeScope().BeginLifetimeScope(c =>
            {
                c.RegisterType(queuedActionHandlerInfo.HandlerType).AsSelf();
                c.RegisterInstance(queuedActionHandlerInfo.QueuedActionHandlerConfig).AsSelf().As<QueuedActionHandlerConfig>();
                c.RegisterInstance(Config).AsSelf();
                if (SystemConfig == null)
                {
                    throw new ArgumentException($"Invalid System Configuration. System Configuration not set for: {typeof(TSystemConfig)}");
                }

                c.RegisterInstance(SystemConfig).AsSelf();
            }))
            {
                var handler = (IQueuedActionHandler)scope.Resolve(queuedActionHandlerInfo.HandlerType);
                var result = await handler.HandleQueuedActionAsync(queuedAction, CancellationToken);

                if (result == null)
                {
                    throw new InvalidOperationException("A handler returned null while processing " +
                        $"Action Instance ID {queuedAction.ActionInstanceId}.");
                }

                return result;
            }
        }

        /// <summary>
        /// Copies the action's ID, keys and partner system, serializes its Data to InputJson, takes
        /// SubscriberId from the organization, and takes the action, data object and interface
        /// codes from the handler's registered path, not from the queued action.
        /// </summary>
        protected ActionInstance GetActionInstance(QueuedAction action, ActionPath dataObjectPointer)
        {
            return new ActionInstance
            {
                ActionInstanceId = action.Id,
                InputJson = JsonConvert.SerializeObject(action.Data),
                SubscriberId = OrganizationId,
                DataObjectAction = new DataObjectAction
                {
                    UrlPart = dataObjectPointer.ActionCode,
                    DataObject = new DataObject
                    {
                        UrlPart = dataObjectPointer.DataObjectCode,
                        Keys = action.Keys,
                        SystemInterface = new Velrilin.Core.InterfaceSystem.SystemInterface
                        {
                            Code = dataObjectPointer.SystemInterfaceCode,
                            Version = dataObjectPointer.SystemInterfaceVersion,
                            PartnerSystem = action.PartnerSystem
                        }
                    }
                }
            };
        }
    }
}
