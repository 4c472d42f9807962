/*
 * Runs a scheduled pass that reads stored events for the current organization in batches of 250,
 * in ascending Id order, and hands each one to every registered handler whose match rule and
 * config accept it. Derived services fill the handler list through
 * RegisterHandlerForDataObjectEvent. RunAsync then walks the events that come after a per-service
 * checkpoint row, builds each handler in its own Autofac child scope, and records on the
 * checkpoint the Id of the last event that finished. The checkpoint is saved after each batch and
 * again when the run ends, even after an error, so the next run resumes after that event.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using Microsoft.EntityFrameworkCore;
using Velrilin.Core;
using Velrilin.Core.DocumentStorage;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// TConfig is registered into each handler's child scope, so handlers can take the service
    /// config as a constructor dependency.
    /// </summary>
    public abstract class EventHandlerService<TConfig, TSystemConfig>: ServiceRunner<TConfig, TSystemConfig>
        where TConfig: EventHandlerServiceConfig
        where TSystemConfig: SystemConfigBase
    {
        /// <summary>
        /// Only the registration methods add to this list and only RunAsync reads it, so
        /// registrations must happen before RunAsync; handlers run for an event in the order they
        /// were registered.
        /// </summary>
        private List<EventHandlerInfo> EventHandlers { get; } = new List<EventHandlerInfo>();
        protected VelrilinDbContext VelrilinDbContext { get; }
        protected IDocumentDbRepository DocumentDbRepository { get; }
        protected AccountDbContext AccountDbContext { get; } = new AccountDbContext();

        public EventHandlerService(IServiceJobContext jobContext, CancellationToken cancellationToken, VelrilinDbContext velrilinDbContext, IDocumentDbRepository documentDbRepository): base(jobContext, cancellationToken)
        {
            VelrilinDbContext = velrilinDbContext;
            DocumentDbRepository = documentDbRepository;
        }

        /// <summary>
        /// The endpoint is matched in full: an event triggers the handler only when its subscriber,
        /// data object code, interface code, interface version, partner system code and event type
        /// all agree with the registration.
        /// </summary>
        protected void RegisterHandlerForDataObjectEvent<T>(string dataObjectEndpoint, VelrilinEventType eventTypesToHandle, EventHandlerConfig config, Func<ILifetimeScope, T> factoryFunc)
            where T : IVelrilinEventHandler
        {
            // if the config parameter is null, we should just return.
            // This could be the case if there was a problem with the service config.
            if (config == null)
            {
                return;
            }

            var dataObjectPath = new DataObjectPath(dataObjectEndpoint);
            // The flags are turned into an array once, here. For example, Created|Updated becomes
            // [Created, Updated], while a value with none of the three flags gives an empty array,
            // so the handler never matches.
            var eventTypes = ConvertEventTypeEnum(eventTypesToHandle).ToArray();

            Func<ILifetimeScope, dynamic> factoryFuncToPass = null;
            if (factoryFunc != null)
            {
                // Wrapped as dynamic so handlers of different T fit the one list; the result is
                // cast back to IVelrilinEventHandler when resolved.
                factoryFuncToPass = lts => factoryFunc(lts);
            }

            // The closure reads DataObject and its SystemInterface and PartnerSystem, which
            // GetNextEvents loads with Include. OrganizationId is read each time an event is
            // tested, not at registration.
            EventHandlers.Add(new EventHandlerInfo(typeof(T), config, e => e.SubscriberId == OrganizationId && e.DataObject?.UrlPart == dataObjectPath.DataObjectCode && e.DataObject?.SystemInterface.Code == dataObjectPath.SystemInterfaceCode && e.DataObject?.SystemInterface.Version == dataObjectPath.SystemInterfaceVersion && e.DataObject?.SystemInterface.PartnerSystem.Code == dataObjectPath.PartnerSystemCode && eventTypes.Contains(e.EventType), factoryFuncToPass));
        }
        
        /// <summary>
        /// With no factory, RunAsync later resolves the handler by type from its child scope.
        /// </summary>
        protected void RegisterHandlerForDataObjectEvent<T>(string dataObjectEndpoint, VelrilinEventType eventTypesToHandle, EventHandlerConfig config)
            where T : IVelrilinEventHandler
        {
            RegisterHandlerForDataObjectEvent<T>(dataObjectEndpoint, eventTypesToHandle, config, null);
        }

        /// <summary>
        /// Matches on the data object Id alone, so the match does not depend on the loaded
        /// DataObject graph.
        /// </summary>
        protected void RegisterHandlerForDataObjectEvent<T>(int dataObjectId, VelrilinEventType eventTypesToHandle, EventHandlerConfig config, Func<ILifetimeScope, T> factoryFunc)
            where T : IVelrilinEventHandler
        {
            // if the config parameter is null, we should just return.
            // This could be the case if there was a problem with the service config.
            if (config == null)
            {
                return;
            }

            var eventTypes = ConvertEventTypeEnum(eventTypesToHandle).ToArray();

            Func<ILifetimeScope, dynamic> factoryFuncToPass = null;
            if (factoryFunc != null)
            {
                factoryFuncToPass = lts => factoryFunc(lts);
            }

            EventHandlers.Add(new EventHandlerInfo(typeof(T), config, e => e.SubscriberId == OrganizationId && e.DataObjectId == dataObjectId && eventTypes.Contains(e.EventType), factoryFuncToPass));
        }

        protected void RegisterHandlerForDataObjectEvent<T>(int dataObjectId, VelrilinEventType eventTypesToHandle, EventHandlerConfig config)
            where T : IVelrilinEventHandler
        {
            RegisterHandlerForDataObjectEvent<T>(dataObjectId, eventTypesToHandle, config, null);
        }

        /// <summary>
        /// Each set flag maps to one EventType, yielded in the order Created, Updated, Deleted; any
        /// other flag bits are ignored.
        /// </summary>
        private static IEnumerable<EventType> ConvertEventTypeEnum(VelrilinEventType eventType)
        {
            if (eventType.HasFlag(VelrilinEventType.Created)) yield return EventType.Created;
            if (eventType.HasFlag(VelrilinEventType.Updated)) yield return EventType.Updated;
            if (eventType.HasFlag(VelrilinEventType.Deleted)) yield return EventType.Deleted;
        }

        public override async Task RunAsync()
        {
            var skippedEventCount = 0;
            var handledEventCount = 0;
            var failedEventCount = 0;

            // The checkpoint key is the service name cut to 100 characters, so a 130-character
            // name keys on its first 100. If no checkpoint row exists, one is added starting at
            // event Id 0, so every positive Id counts as new; that row is inserted only by the
            // next SaveChangesAsync.
            try
            {
                //The length cannot be any longer than the length of the key column in VelrilinEventCheckpoint
                var keyText = ServiceContext.GetService().ServiceName.Length > 100 ? ServiceContext.GetService().ServiceName.Substring(0, 100) : ServiceContext.GetService().ServiceName;
                // get (or create) the checkpoint this service instance will be using
                var checkpoint = await VelrilinDbContext.VelrilinEventCheckpoint
                    .SingleOrDefaultAsync(x => x.SubscriberId == OrganizationId && x.Key == keyText) ??
                    VelrilinDbContext.Add(new VelrilinEventCheckpoint { SubscriberId = OrganizationId, Key = keyText, VelrilinEventId = 0 }).Entity;

                // Counts consecutive empty fetches after the existence check said there was work.
                // The fourth empty fetch in a row throws, which allows three retries, and any
                // non-empty batch resets the count.
                var failedToFetchNextEventsRetryCount = 0;

                // Each pass queries with the checkpoint's in-memory Id, already moved forward
                // during the previous batch. The loop ends when no higher Id remains or when the
                // check fails on SQL.
                while (await AreThereEventsToProcess(checkpoint))
                {
                    Log.Info($"Starting batch for event processing. Taking the next {250}.");
                    // An empty array means either no rows were found or GetNextEvents swallowed a
                    // SqlException.
                    var velrilinEvents = await GetNextEvents(checkpoint, 250);

                    if (!velrilinEvents.Any())
                    {
                        if (++failedToFetchNextEventsRetryCount > 3)
                        {
                            throw new Exception("The event processor has determined there are events to process but we have been unable to successfully fetch the events on 3 straight attempts.");
                        }

                        Log.Warn("Expected events but were unable to successfully fetch them. Retrying...");
                        continue;
                    }

                    failedToFetchNextEventsRetryCount = 0;
                    Log.Info($"Events found: {velrilinEvents.Length}");
                    foreach (var evt in velrilinEvents)
                    {
                        // A handler whose config is missing or has ProcessEvent false is left out,
                        // even when its match rule fits.
                        var eventHandlersToTrigger = EventHandlers.Where(h => h.MatchFunc(evt) && (h.EventHandlerConfig?.ProcessEvent ?? false)).ToArray();

                        // An event that no handler wants still moves the checkpoint, so it is
                        // never read again.
                        if (!eventHandlersToTrigger.Any())
                        {
                            skippedEventCount++;
                            //save our position
                            checkpoint.VelrilinEventId = evt.Id;
                            continue;
                        }

                        foreach (var eventHandlerInfo in eventHandlersToTrigger)
                        {
                            // Guards handler types added without the generic constraint before
                            // they are resolved as IVelrilinEventHandler.
                            if (typeof(IVelrilinEventHandler).IsAssignableFrom(eventHandlerInfo.HandlerType) == false)
                            {
                                throw new InvalidOperationException("Invalid configuration - handler type " + eventHandlerInfo.HandlerType.Name + " does not implement IVelrilinEventHandler.");
                            }

                            // Each handler gets a fresh child scope holding its own type, its
                            // EventHandlerConfig instance (registered both as its runtime type and
                            // as EventHandlerConfig) and the service Config. The scope, and
                            // whatever it built, is disposed once the handler finishes.
                            var lifetimeScope = JobContext.GetLifetimeScope();

                            using (var scope = lifetimeScope.BeginLifetimeScope(
                                c =>
                            {
                                c.RegisterType(eventHandlerInfo.HandlerType).AsSelf();
                                c.RegisterInstance(eventHandlerInfo.EventHandlerConfig).AsSelf().As<EventHandlerConfig>();
                                if (Config != null)
                                {
                                    // Config is exposed as EventHandlerServiceConfig, as its own
                                    // type and as every interface it implements.
                                    c.RegisterInstance(Config).As<EventHandlerServiceConfig>().AsSelf().AsImplementedInterfaces();
                                }
                            }))
                            {
                                EventHandlerOutcome outcome = null;

                                try
                                {
                                    IVelrilinEventHandler eventHandlerInstance;
                                    // A registered factory receives the child scope and builds the
                                    // handler itself; its result is cast to IVelrilinEventHandler.
                                    if (eventHandlerInfo.FactoryFunc != null)
                                        eventHandlerInstance = (IVelrilinEventHandler)eventHandlerInfo.FactoryFunc(scope);
                                    else
                                        eventHandlerInstance = (IVelrilinEventHandler)scope.Resolve(eventHandlerInfo.HandlerType);

                                    outcome = await eventHandlerInstance.HandleEventAsync(evt, CancellationToken);
                                }
                                catch (Autofac.Core.DependencyResolutionException)
                                {
                                    // this exception means that the event handler could not be constructed so we just want to bubble up the error.
                                    throw;
                                }
                                catch (Exception e)
                                {
                                    // Any other handler failure is logged and counted. The
                                    // remaining handlers still run, and the checkpoint still moves
                                    // past this event, so it is not retried.
                                    Log.Error($"Failed to handle event {evt.Id}.", e);
                                    failedEventCount++;
                                }

                                handledEventCount++;

                                // A Requeue outcome throws, as does a
                                // DependencyResolutionException above. Either one leaves the
                                // checkpoint on the previous event; the outer catch logs it and
                                // the finally saves that position, so the next run starts again at
                                // this event.
                                if (outcome?.Type == EventProcessingOutcomeType.Requeue)
                                {
                                    throw new NotImplementedException("Requeue not supported yet.");
                                }
                                outcome = null;
                            }
                        }

                        //save our position
                        checkpoint.VelrilinEventId = evt.Id;
                    }
                    Log.Info($"Batch of {velrilinEvents.Length} complete!");
                    // Persists the checkpoint once per batch, so a crash loses at most the current
                    // batch's progress.
                    await VelrilinDbContext.SaveChangesAsync();
                }
            }
            catch (Exception e)
            {
                // Errors end the run here and are not rethrown, so the caller sees RunAsync
                // complete.
                Log.Error("An error occurred during event processing. Message:" + e.Message, e);
            }
            finally
            {
                // Runs on every exit path, saving the last fully finished event Id and any newly
                // added checkpoint row.
                await VelrilinDbContext.SaveChangesAsync();
            }

            Log.Info(handledEventCount > 0 ? $"Events Handled:{handledEventCount} | Skipped:{skippedEventCount}" : "No events to process.");

            if (failedEventCount > 0)
            {
                Log.Warn($"We detected failures for {failedEventCount} events.");
            }
        }

        /// <summary>
        /// A SQL failure while fetching the next events is logged and yields an empty batch,
        /// so that the service does not crash on it.
        /// </summary>
        private async Task<VelrilinEvent[]> GetNextEvents(VelrilinEventCheckpoint checkpoint, int takeCount)
        {
            // Ascending Id order with Take keeps batches contiguous. With the checkpoint at 500, a
            // batch holds the 250 lowest Ids above 500, and once it is processed the checkpoint
            // sits at the highest of them.
            try
            {
                // The Include chain loads the data object, its system interface and that
                // interface's partner system, which the endpoint match rules compare.
                return await VelrilinDbContext.VelrilinEvent
                .Include(e => e.DataObject)
                .Include(e => e.Subscriber)
                .Include(e => e.DataObject.SystemInterface)
                .Include(e => e.DataObject.SystemInterface.PartnerSystem)
                .Where(e => e.SubscriberId == OrganizationId && e.Id > checkpoint.VelrilinEventId)
                .OrderBy(evt => evt.Id)
                .Take(takeCount).ToArrayAsync();
            }
            catch (SqlException ex)
            {
                Log.Warn(ex.Message, ex);
                return Array.Empty<VelrilinEvent>();
            }
        }

        private async Task<bool> AreThereEventsToProcess(VelrilinEventCheckpoint checkpoint)
        {
            try
            {
                // Uses the same subscriber and Id filter as GetNextEvents, so a true answer is
                // expected to produce a non-empty batch.
                return await VelrilinDbContext.VelrilinEvent.Where(e => e.SubscriberId == OrganizationId && e.Id > checkpoint.VelrilinEventId).AnyAsync();
            }
            catch (SqlException ex)
            {
                Log.Warn(
                    "Unable to determine if there are new events to process due to a SQL exception. If there was remaining work to be done it will get picked up on the next scheduled run of this service.",
                    ex);
                return false;
            }
        }
    }
}
