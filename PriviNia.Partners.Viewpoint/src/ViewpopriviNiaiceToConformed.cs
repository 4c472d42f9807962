using System;
using System.Configuration;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Viewpoint.ConfigModels;
using GnetLogger;
using GnetLogger.Models;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint
{
	public class ViewpopriviNiaiceToConformed : IServiceRunner
	{
		private readonly ServiceConfigurationBase _serviceConfiguration;
		public int OrganizationId => _serviceConfiguration.Organization.Id;
		public int ServiceId => _serviceConfiguration.Service.Id;

		private readonly Guid _jobId;
		private ILogger log;
		private readonly string connStr;

		[ImportingConstructor]
		public ViewpopriviNiaiceToConformed([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
			[Import("jobId")] Guid jobId)
		{
			_serviceConfiguration = serviceConfiguration;
			this._jobId = jobId;
			// When no "VPDatabase" connection string is configured, connStr stays null and each
			// merge procedure gets a null connection string.
			var connSetting = ((ConnectionStringsSection)ConfigurationManager.GetSection("connectionStrings")).ConnectionStrings["VPDatabase"];

			if (connSetting != null)
				connStr = connSetting.ConnectionString;
		}

		public Task RunAsync()
		{
			var logContext = new LogContext() { jobid = _jobId.ToString(), OrganizationId = OrganizationId };
			log = new VelrilinLogger(typeof(ViewpopriviNiaiceToConformed), OrganizationId);
			log.Debug("Beginning Viewpoint Synchronizer", logContext: logContext);

			var syncerConfig = _serviceConfiguration.ConfigurationAs<ViewpointSynchronizerConfig>();
			var syncersToSync = Syncer.GetAllRequiredConfigs(syncerConfig.GetSyncerList());

			// Only a log line; an empty list falls through to SyncRecords, whose loop then never
			// runs.
			if (!syncersToSync.Any())
			{
				log.Debug("No records set to be synced. Aborting.", logContext: logContext);
			}

			// Any exception from SyncRecords, including the iteration guard, is logged here and
			// not rethrown, so the returned task always completes successfully.
			try
			{
				SyncRecords(syncersToSync, _jobId);
			}
			catch (Exception ex)
			{
				log.Error("Error while merging from ViewpointSDB to Conformed: " + ex.Message, ex, logContext);
			}
			log.Debug("Viewpoint Synchronizer completed.", logContext: logContext);
			return Task.FromResult(0);
		}

		/// <summary>
		/// Runs each syncer once all of its DependentOn types are in syncedTypes, then removes it.
		/// A failure removes the failed syncer and its dependents, and adds their types to
		/// failedTypes.
		/// </summary>
		public void SyncRecords(List<Syncer> syncers, Guid jobId)
        {
            //A list of entity types which failed to sync. Used to determine whether dependencies should be attempted or should be assumed to fail as well.
            List<Type> failedTypes = new List<Type>();
            //An ordered list of entity types which were successfully synced. This is used to determine whether a type's dependencies have met the condition for syncing (i.e. have only previously synced types in their dependency list).
            List<Type> syncedTypes = new List<Type>();

            //The syncers to be processed.
            List<Syncer> syncersToSync = syncers.ToList();
            LogContext logContext = new LogContext() { jobid = jobId.ToString(), OrganizationId = OrganizationId };

            int iteration = 0;
            //As long as we still have syncers to sync, we wish to keep trying to sync while syncing dependency-free (in the context of what is remaining to be synced) objects.
            while (syncersToSync.Any())
            {
                iteration++;
                //Given the configuration shared amongst all plugins with their dependencies on each other, there should only be a few iterations through this loop to do all the syncs.
                //If this happens to exceed 50 times, we may be experiencing an infinite loop caused by something else in the code in which case we should stop this sync job.
                if (iteration > 50)
                {
                    throw new Exception("Viewpoint Synchronizer seems to be caught in an infinite loop.");
                }

                //A list of syncers to remove from the entity types that still need to be synced. This list is compiled as we either successfully sync a type (so we don't attempt to sync it again)
                //or we attempt to sync a type and fail (so we also exclude types which depend on the failed object).
                List<Syncer> removeFromToSyncList = new List<Syncer>();
                foreach (var syncer in syncersToSync)
                {
                    // Because syncedTypes is updated inside this foreach, a syncer later in the
                    // list can run in the same pass as the dependency it follows.
                    if (!syncer.DependentOn.Any() || syncer.DependentOn.All(syncedTypes.Contains))
                    {
                        log.InfoFormat(logContext, "Attempting to sync records of Type {0}", syncer.RecordType.Name);

                        if (MergeObject(syncer, logContext))
                        {
                            log.InfoFormat(logContext, "Sync completed for {0} records", syncer.RecordType.Name);
                            syncedTypes.Add(syncer.RecordType);
                            removeFromToSyncList.Add(syncer);
                        }
                        else
                        {
                            log.ErrorFormat(logContext, "Sync failed for {0}", syncer.RecordType.Name);
                            // The failed syncer is assumed to be among its own dependents, since
                            // only that list is removed. Otherwise it would stay queued and be
                            // retried on every pass.
                            List<Syncer> dependents = Syncer.GetDependentSyncers(syncer.RecordType, syncersToSync.ToList());
                            log.Error(
                                PrintTypeListing(dependents.Select(s => s.RecordType).ToList(),
                                    $"Due to {syncer.RecordType.Name} records failing to sync, the following dependent types will not be synced: "),
                                logContext: logContext);
                            failedTypes.AddRange(dependents.Select(s => s.RecordType));
                            removeFromToSyncList.AddRange(dependents);
                        }

                    }
                    //If any of the dependents are within failed types, that means one of the parent objects failed to sync at some point so this entity will not be able to sync correctly either.
                    else if (syncer.DependentOn.Any(failedTypes.Contains))
                    {
                        List<Syncer> dependents = Syncer.GetDependentSyncers(syncer.RecordType, syncersToSync.ToList());
                        log.Error(
                            PrintTypeListing(dependents.Select(s => s.RecordType).ToList(), $"An earlier sync failure for {syncer.RecordType.Name} records means that the following types will not be synced: "),
                            logContext: logContext);
                        // Skips types already recorded, so the failed listing shows each type
                        // once.
                        failedTypes.AddRange(dependents.Select(s => s.RecordType).Where(r => !failedTypes.Contains(r)));
                        removeFromToSyncList.AddRange(dependents);
                    }
                }
                // Removal happens after the foreach because changing syncersToSync while
                // enumerating it would throw.
                syncersToSync.RemoveAll(s => removeFromToSyncList.Contains(s));

            }

            if (syncedTypes.Any())
            {
                log.Info(PrintTypeListing(syncedTypes, "Types Merged:"), logContext: logContext);
            }

            if (failedTypes.Any())
            {
                log.Info(PrintTypeListing(failedTypes, "Failed Types:"), logContext: logContext);
            }

        }

		public bool MergeObject(Syncer syncer, LogContext logContext)
		{
			// OrganizationId fills placeholder {0}, which the format string never uses, so only
			// the proc name and time are logged.
			log.InfoFormat(logContext, "Beginning VP Service To Conformed Merge {1} at: {2}", OrganizationId, syncer.ProcName, DateTime.Now);
			var mergeMonitor = new StoredProc(syncer.ProcName, connStr, log);


			mergeMonitor.AddParameterValue("@OrganizationId", OrganizationId);
			mergeMonitor.AddParameterValue("@ServiceId", ServiceId);
			// Only some procedures declare @IsSystemOfRecord, so it is passed only when the syncer
			// asks for it.
			if (syncer.UseSystemOfRecordParam)
			{
				mergeMonitor.AddParameterValue("@IsSystemOfRecord", syncer.RecordSyncOptions.IsSystemOfRecord ? 1 : 0);
			}

			try
			{
				mergeMonitor.ExecuteProcedure(logContext);
			}
			catch (Exception ex)
			{
				// A deadlock is detected by the word "deadlocked" in the message text. It gets
				// exactly one retry, on the same StoredProc with the same parameters. Any other
				// error fails at once.
				if (ex.Message.Contains("deadlocked"))
				{
					log.WarnFormat(logContext, "Warning: executing procedure {0} resulted in a deadlock. Attempting the procedure one more time.", syncer.ProcName);

					try
					{
						mergeMonitor.ExecuteProcedure(logContext);
					}
					catch (Exception exInner)
					{
						log.Error($"Error Executing Merge Proc {syncer.ProcName} for Organization {OrganizationId}", exInner, logContext);
						return false;
					}
					log.InfoFormat(logContext, "{0} merge for Organization {1} finished at: {2}", syncer.ProcName, OrganizationId, DateTime.Now);
					return true;
				}
				else
				{
					log.Error($"Error Executing Merge Proc {syncer.ProcName} for Organization {OrganizationId}", ex, logContext);
					return false;
				}
			}
			log.InfoFormat(logContext, "{0} merge for Organization {1} finished at: {2}", syncer.ProcName, OrganizationId, DateTime.Now);
			return true;
		}

		private static string PrintTypeListing(IEnumerable<Type> types, string msg = "")
		{
			var listing = string.Join(", ", types.Select(t => t.Name).ToList());
			return msg + listing;
		}
	}
}
