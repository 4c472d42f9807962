/*
 * Processes queued actions from the AppNetwork API by matching each action's data object and
 * action code to exactly one registered handler type, running that handler in a child Autofac
 * scope, and writing its outcome back with a PUT. RunAsync chooses the mode from ServiceRunConfig:
 * a paged sweep of all queued actions per system interface, a fixed list of action instance IDs
 * (RTAP v1), or a dequeue loop that stops after a set number of successes (RTAP v2). Every mode
 * reads the shared QueuedActionHandlers list, so handlers must be registered before RunAsync. All
 * requests go through one HttpClient that carries the job ID header.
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
using Polly;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// If we have multiple deployments reading from 1 AppNetwork DB, each deployment must have a predefined unique Organization ID.
    /// </summary>
    public abstract class QueuedActionHandlerApiServiceV2<TConfig,TSystemConfig> :
        ServiceRunner<TConfig,TSystemConfig, QueuedActionHandlerServiceRunConfig>
        where TConfig : QueuedActionHandlerServiceConfigV2 where TSystemConfig : SystemConfigBase
    {
        /// <summary>
        /// Filled by RegisterHandlerForDataObjectAction and read by every processing path. Only
        /// entries with ProcessQueuedEvent set are matched. Two entries that match the same action
        /// do not raise an error; the action is skipped with a warning.
        /// </summary>
        public List<QueuedActionHandlerInfo> QueuedActionHandlers { get; } = new List<QueuedActionHandlerInfo>();
        /// <summary>
        /// The single client for all AppNetwork calls: dequeue, fetch, paged listing and close.
        /// </summary>
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Caps successful handles per RTAP v2 run. Only successes count, so failed actions do not
        /// bring the loop closer to exiting. For example, 50 successes spread among 70 dequeues
        /// ends the loop after the 70th.
        /// </summary>
        private const int RtapActionsHandledThreshold = 50;

        /// <inheritdoc />
        protected QueuedActionHandlerApiServiceV2(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            _httpClient = jobContext.GetLifetimeScope().Resolve<IHttpClientFactory>().CreateAppNetworkClient();
            // Set on DefaultRequestHeaders so every request from this client carries the job ID
            // without adding it per call.
            _httpClient.DefaultRequestHeaders.Add("x-context-service-runner-job-id", JobId.ToString());
        }

        /// <inheritdoc />
        protected QueuedActionHandlerApiServiceV2(IServiceJobContext jobContext, CancellationToken cancellationToken, IHttpClientFactory httpClientFactory, ILogger logger) : base(jobContext, cancellationToken, logger)
        {
            // Same setup as the other constructor, but the client factory is passed in instead of
            // resolved from the job's lifetime scope.
            _httpClient = httpClientFactory.CreateAppNetworkClient();
            _httpClient.DefaultRequestHeaders.Add("x-context-service-runner-job-id", JobId.ToString());
        }

        /// <summary>
        /// Called within plugin constructor to register endpoint and handler
        /// </summary>
        public void RegisterHandlerForDataObjectAction<T>(string dataObjectActionEndpoint, QueuedActionHandlerConfig config)
            where T: IQueuedActionHandler
        {
            // A null config drops the registration without any error. Actions for that endpoint
            // then find no handler: RTAP logs an error, and the queue sweep counts them as
            // skipped.
            if(config == null) return;
            // The ActionPath's partner system, interface code and version drive grouping in the
            // sweep; its data object and action codes drive matching.
            QueuedActionHandlers.Add(new QueuedActionHandlerInfo(typeof(T), config, new ActionPath(dataObjectActionEndpoint)));
        }

        public override Task RunAsync()
        {
            // With no run config, the full queue sweep runs.
            if (ServiceRunConfig == null)
            {
                return HandleActionsInActionQueueAsync();
            }

            if(ServiceRunConfig.IsRtap == false)
            {
                return HandleActionsInActionQueueAsync();
            }

            Log.Info($"Running as RTAP v{ServiceRunConfig.Version} for action path '{ServiceRunConfig.ActionPath}'");

            // Version 1 works through ServiceRunConfig.ActionInstanceIds and version 2 dequeues
            // from the API. Any other version, e.g. 3, falls through to the ArgumentException.
            if (ServiceRunConfig.Version == 1)
            {
                return HandleActionsAsync();
            } 
            
            if (ServiceRunConfig.Version == 2)
            {
                return HandleRtapV2(ServiceRunConfig.ActionPath);
            }

            throw new ArgumentException($"Rtap version {ServiceRunConfig.Version} not supported", nameof(ServiceRunConfig.Version));
        }

        private async Task HandleRtapV2(string actionPath)
        {
            var handledQueuedActionCount = 0;
            while(true)
            {
                // Each pass asks the API to dequeue one action for this job, action path and
                // organization. A 204 response means nothing is left, so the loop ends normally.
                var response = await _httpClient.PostAsJsonAsync($"appnetwork/actions/dequeue/{JobContext.JobId}", new { actionPath, organizationId = OrganizationContext.GetOrganizationId() }).ConfigureAwait(false);
                if(response.StatusCode == HttpStatusCode.NoContent)
                {
                    break;
                }
                else if(response.StatusCode != HttpStatusCode.OK)
                {
                    // Any other non-200 status is logged with its body and ends the loop without
                    // throwing, so the run still completes.
                    Log.Error($"Non successful ({response.StatusCode}) response while trying to dequeue action: {await response.Content.ReadAsStringAsync().ConfigureAwait(false)}");
                    break;
                }

                // Only ActionInstanceId is used from the response. HandleAction fetches the full
                // action again and checks that it is still Queued.
                var action = JsonConvert.DeserializeObject<DequeuedActionResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));

                //handle the instance without storing any of it's details, only what handlers are configured for its action path
                if (await HandleAction(action.ActionInstanceId))
                {
                    handledQueuedActionCount += 1;
                }

                // Checked after every dequeue, whether or not the handle succeeded.
                if(handledQueuedActionCount >= RtapActionsHandledThreshold)
                {
                    Log.Info($"Service processing threshold ({RtapActionsHandledThreshold}) reached, exiting handler");
                    break;
                }
            }

            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled successfully.");
        }

        private async Task HandleActionsAsync()
        {
            var handledQueuedActionCount = 0;

            // Only successes are counted. A Terminate outcome throws out of HandleAction, which
            // skips the remaining IDs and the summary log.
            foreach(var actionInstance in ServiceRunConfig.ActionInstanceIds)
            {
                if (await HandleAction(actionInstance))
                {
                    handledQueuedActionCount += 1;
                }
            }

            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled successfully.");
        }

        /// <summary>
        /// Returns true only when the action is fetched, is still Queued, has exactly one matching
        /// handler of a valid type, runs without throwing, and closes successfully. Each earlier
        /// failure logs and returns false, leaving the action unclosed by this code.
        /// </summary>
        private async Task<bool> HandleAction(Guid actionInstanceId)
        {
            var getActionResponse = await _httpClient.GetWithRetryAsync($"appnetwork/actions/{actionInstanceId}");
            if(getActionResponse.IsSuccessStatusCode == false)
            {
                Log.Error($"Could not retrieve the queued action  : {actionInstanceId}");
                return false;
            }
            var queuedActionsResponse = await getActionResponse.Content.ReadAsAsync<QueuedAction>();


            // The status string is compared with the enum name. Any other status, for example one
            // already set by another handler run, means this action is skipped.
            if (queuedActionsResponse.Status != ActionStatus.Queued.ToString())
            {
                Log.Warn($"Action with ID {actionInstanceId} was not in a Queued state at the time of processing. Another Action Handler may have already processed this record.");
                return false;
            }

            // Unlike the queue sweep, this matches against all registered handlers, whatever their
            // partner system, interface code or version.
            var actionHandlerGroup = QueuedActionHandlers.Where(h => h.QueuedActionHandlerConfig.ProcessQueuedEvent 
                && h.DataObjectActionEndpoint.DataObjectCode == queuedActionsResponse.DataObjectCode 
                && h.DataObjectActionEndpoint.ActionCode == queuedActionsResponse.ActionCode).ToArray();

            if (actionHandlerGroup.Any() == false)
            {
                Log.Error("No handlers found to process action instance " + actionInstanceId + $" ({queuedActionsResponse.DataObjectCode}/{queuedActionsResponse.ActionCode})");
                return false;
            }

            // Ambiguous matches are refused rather than resolved by picking one.
            if (actionHandlerGroup.Length > 1)
            {
                Log.Warn("Multiple matching handlers found. The queued action " + actionInstanceId + $" ({queuedActionsResponse.DataObjectCode}/{queuedActionsResponse.ActionCode})" + " will not be processed.");
                return false;
            }

            var queuedActionHandlerInfo = actionHandlerGroup.Single();
            // The generic constraint covers registration, but HandlerType is only a Type, so it is
            // checked again before it is cast at resolve time.
            if (typeof(IQueuedActionHandler).IsAssignableFrom(queuedActionHandlerInfo.HandlerType) == false)
            {
                Log.Warn("Invalid configuration - handler type " + queuedActionHandlerInfo.HandlerType.Name + " does not implement IQueuedActionHandler.");
                return false;
            }

            var actionInstance = GetActionInstance(queuedActionsResponse, queuedActionHandlerInfo.DataObjectActionEndpoint);
            QueuedActionHandlerOutcome actionHandlerOutcome;

            // Handler exceptions are logged and give false. These include a null outcome and a
            // missing SystemConfig, both raised inside HandleQueuedActionAsync.
            try
            {
                actionHandlerOutcome = await HandleQueuedActionAsync(queuedActionHandlerInfo, actionInstance);
            }
            catch (Exception ex)
            {
                Log.Error($"An error occurred when handling an action with ID {actionInstanceId}.", ex);
                return false;
            }

            // Terminate is thrown outside the try, so it escapes HandleAction and ends the RTAP
            // run. The outcome's Data text becomes the exception message.
            if (actionHandlerOutcome.Type == QueuedActionHandlerOutcomeType.Terminate)
            {
                throw new Exception(actionHandlerOutcome.Data.ToString());
            }

            var (closeActionSuccess, message) = await CloseActionAsync(actionInstance, actionHandlerOutcome);

            if (closeActionSuccess)
            {
                Log.Info($"Action with ID {actionInstanceId} closed successfully.");
                return true;
            }

            Log.Error($"Action with ID {actionInstanceId} failed to close. Message: {message}");
            return false;
        }
        /// <summary>
        /// Groups handlers by system interface, loads every queued action for each group page by
        /// page, then handles each action. Handler errors and close failures only skip that action.
        /// Fetch errors and Terminate outcomes abort the whole sweep.
        /// </summary>
        public async Task HandleActionsInActionQueueAsync()
        {
            Log.Info("Started processing actions in the action queue.");

            int skippedQueuedActionCount = 0;
            int handledQueuedActionCount = 0;
            try
            {
                // Handlers that share partner system, interface code and version form one group,
                // which gives one paged fetch for all their actions.
                var systemInterfaceActionGroups = QueuedActionHandlers.Where(x => x.QueuedActionHandlerConfig.ProcessQueuedEvent).GroupBy(h => new
                {
                    h.DataObjectActionEndpoint.PartnerSystemCode,
                    h.DataObjectActionEndpoint.SystemInterfaceCode,
                    h.DataObjectActionEndpoint.SystemInterfaceVersion
                });

                foreach (var actionHandlerGroup in systemInterfaceActionGroups)
                {
                    // For example, partner "A", interface "B" and version 2 give "A/B/2" inside
                    // the subscriber URL.
                    var systemInterfaceActionPath = $"{actionHandlerGroup.Key.PartnerSystemCode}/{actionHandlerGroup.Key.SystemInterfaceCode}/{actionHandlerGroup.Key.SystemInterfaceVersion}";

                    var initialEndpoint = $"appnetwork/subscribers/{OrganizationId}/{systemInterfaceActionPath}/actions/queued";
                    var queuedActions = new List<QueuedAction>();

                    string endpoint = initialEndpoint;
                    // Follows each page's Next link until it is null. All pages are held in memory
                    // before any action is handled. A failed page throws, and the outer catch logs
                    // and rethrows it.
                    while (endpoint != null)
                    {
                        var queuedActionsResponse = await _httpClient.GetWithRetryAsync(endpoint);
                        if (queuedActionsResponse.IsSuccessStatusCode == false)
                        {
                            throw new InvalidOperationException($"An error was encountered when getting queued actions from the AppNetwork API for System Interface {systemInterfaceActionPath}. " +
                                $"Status Code: {queuedActionsResponse.StatusCode}. Response: {await queuedActionsResponse.RequestResponseToStringAsync()}");
                        }

                        var queuedActionsModel = await queuedActionsResponse.Content.ReadAsAsync<QueuedActions>();

                        queuedActions.AddRange(queuedActionsModel.Data);
                        endpoint = queuedActionsModel.Next;
                    }
                    
                    foreach (var queuedActionNew in queuedActions)
                    {
                        // ProcessQueuedEvent was already filtered at grouping, so only the two
                        // codes narrow the match here.
                        var actionHandlerGroupMatches = actionHandlerGroup.Where(h =>
                            h.QueuedActionHandlerConfig.ProcessQueuedEvent
                            && h.DataObjectActionEndpoint.DataObjectCode == queuedActionNew.DataObjectCode
                            && h.DataObjectActionEndpoint.ActionCode == queuedActionNew.ActionCode).ToArray();
 
            
                        // Only actions with no matching handler count as skipped. Ambiguous
                        // matches, invalid types, handler errors and close failures are counted as
                        // neither skipped nor handled.
                        if(actionHandlerGroupMatches.Any() == false)
                        {
                            skippedQueuedActionCount++;
                            continue;
                        }

                        if (actionHandlerGroupMatches.Length > 1)
                        {
                            Log.Warn($"Multiple matching handlers found. The queued action {queuedActionNew.Id} ({queuedActionNew.DataObjectCode}/{queuedActionNew.ActionCode}) will not be processed.");
                            continue;
                        }
                        
                        var queuedActionHandlerInfo = actionHandlerGroupMatches.Single();
            
                        var queuedAction = GetActionInstance(queuedActionNew, queuedActionHandlerInfo.DataObjectActionEndpoint);
            
                        if (typeof(IQueuedActionHandler).IsAssignableFrom(queuedActionHandlerInfo.HandlerType) == false)
                        {
                            Log.Warn($"Invalid configuration - handler type {queuedActionHandlerInfo.HandlerType.Name} does not implement IQueuedActionHandler.");
                            continue;
                        }

                        QueuedActionHandlerOutcome actionHandlerOutcome;

                        try
                        {
                            actionHandlerOutcome = await HandleQueuedActionAsync(queuedActionHandlerInfo, queuedAction);
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"An error occurred when handling an action with ID {queuedAction.ActionInstanceId}.", ex);
                            continue;
                        }

                        // Thrown inside the outer try, so the catch logs and rethrows it, stopping
                        // every remaining action and group.
                        if (actionHandlerOutcome.Type == QueuedActionHandlerOutcomeType.Terminate)
                        {
                            throw new Exception(actionHandlerOutcome.Data.ToString());
                        }

                        var (success, message) = await CloseActionAsync(queuedAction, actionHandlerOutcome);

                        if (success)
                        {
                            handledQueuedActionCount++;
                            continue;
                        }

                        // A close failure is logged with its detailed message, and the sweep moves
                        // on to the next action.
                        Log.Error(message);
            
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error("An error occurred during event processing.", ex);
                throw;
            }

            // Reached only when nothing was rethrown, so an aborted sweep logs no totals.
            Log.Info($"Processing actions complete. {handledQueuedActionCount} were handled. " +
                     $"{skippedQueuedActionCount} queued actions were skipped.");
        }

        /// <summary>
        /// PUTs the outcome to the action's URL. Returns (true, null) on a success status;
        /// otherwise returns (false, message) with the status code and response body.
        /// </summary>
        private async Task<(bool, string)> CloseActionAsync(ActionInstance queuedAction, QueuedActionHandlerOutcome outcome)
        {
            var requestUri = $"appnetwork/actions/{queuedAction.ActionInstanceId.ToString()}";

            // A Failed outcome is reported as Failed, and every other outcome that reaches here as
            // Successful.
            var requestBody = new
            {
                status = outcome.Type == QueuedActionHandlerOutcomeType.Failed ? ActionStatus.Failed.ToString() : ActionStatus.Successful.ToString(),
                resultData = outcome.Data,
                cacheChanges = outcome.CacheChanges
            };

            var request = await _httpClient.PutAsJsonAsync(requestUri, requestBody);

            if(request.IsSuccessStatusCode)
            {
                Log.Info($"Action {queuedAction.ActionInstanceId} {requestBody.status}. Results updated successfully.");
                return (true, null);
            }

            string responseBody;
            // A failure while reading the body must not hide the close failure itself, so a
            // placeholder text is used instead.
            try
            {
                responseBody = await request.RequestResponseToStringAsync();
            }
            catch(Exception ex)
            {
                Log.Error($"An error occurred when getting the failed response body.", ex);
                responseBody = "<Error getting response>";
            }

            return (
                false,
                "A handler returned data, but an error was encountered when trying to update the " +
                $"Action Instance ID {queuedAction.ActionInstanceId}." +
                $"{Environment.NewLine} Response: {request.StatusCode}{Environment.NewLine}ResponseBody:{Environment.NewLine}{responseBody}" +
                ""
            );
        }

        /// <summary>
        /// Builds a child scope that registers the handler type, the handler config (as itself and
        /// as QueuedActionHandlerConfig), Config and SystemConfig, so the handler's constructor can
        /// take any of them. The handler is resolved from this scope and awaited inside the using
        /// block, then the scope is disposed.
        /// </summary>
        private async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(QueuedActionHandlerInfo queuedActionHandlerInfo, ActionInstance queuedAction)
        {
            QueuedActionHandlerOutcome outcome;
            var parentScope = JobContext.GetLifetimeScope();
            using (var scope = parentScope.BeginLifetimeScope(c =>
                   {
                       c.RegisterType(queuedActionHandlerInfo.HandlerType).AsSelf();
                       c.RegisterInstance(queuedActionHandlerInfo.QueuedActionHandlerConfig).AsSelf().As<QueuedActionHandlerConfig>();
                       c.RegisterInstance(Config).AsSelf();
                       // Checked inside the registration lambda, so a missing SystemConfig throws
                       // while the scope is being built, before any handler runs. Callers treat
                       // this like a handler exception.
                       if (SystemConfig == null)
                       {
                           throw new ArgumentException($"Invalid System Configuration. System Configuration not set for: {typeof(TSystemConfig)}");
                       }
                       c.RegisterInstance(SystemConfig).AsSelf();
                   }))
                {
                    outcome = await ((IQueuedActionHandler)scope.Resolve(queuedActionHandlerInfo.HandlerType)).HandleQueuedActionAsync(queuedAction, CancellationToken);
                }

            // A null outcome becomes an exception, so the callers' catch logs it and the action is
            // not closed.
            if (outcome == null)
            {
                throw new InvalidOperationException("A handler returned null while processing " +
                $"Action Instance ID {queuedAction.ActionInstanceId}.");
            }

            return outcome;
        }

        /// <summary>
        /// Shapes what the handler receives. The action's Data is re-serialized to a JSON string,
        /// the subscriber is this organization, and the data object and action codes plus the
        /// interface code and version come from the registered path, not the action. Only Keys and
        /// PartnerSystem are taken from the action.
        /// </summary>
        protected ActionInstance GetActionInstance(QueuedAction action, ActionPath dataObjectPointer)
        {
            return new ActionInstance
            {
                ActionInstanceId = action.Id,
                InputJson = Newtonsoft.Json.JsonConvert.SerializeObject(action.Data),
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
                            Code= dataObjectPointer.SystemInterfaceCode,
                            Version = dataObjectPointer.SystemInterfaceVersion,
                            PartnerSystem = action.PartnerSystem
                        }
                    }
                }
            };
        }
    }
}
