using System;
using SqlGenerator.FieldRelationships;
using SqlGenerator;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.SqlGenerator;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// A service runner that moves records between a service database and the conformed database
    /// through SqlGenerator relationships: each one given to ExecuteAsync inserts the missing
    /// records, then updates the changed ones.
    /// </summary>
    public abstract class Synchronizer<TConfig> : ServiceRunner<TConfig> where TConfig : ConfigBase
    {
        [Obsolete("Use the IServiceJobContext constructor instead")]
        protected Synchronizer(ServiceConfigurationBase serviceConfiguration, Guid jobId) : base(serviceConfiguration, jobId)
        {
        }

        protected Synchronizer(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
        }

        protected Synchronizer(IServiceJobContext jobContext, CancellationToken cancellationToken, ILogger logger) : base(jobContext, cancellationToken, logger)
        {
        }

        protected Task ExecuteAsync<TSource, TDestination>(ConformedToSdbRelationship<TSource, TDestination> relationship)
            where TSource : ConformedDbModels.ConformedBase
            where TDestination : class, ServiceDatabase.IServiceDatabaseObject
            => ExecuteAsync(relationship.GetType().Name, relationship.ExecuteSafeInsertAsync, relationship.ExecuteSafeUpdateAsync);

        protected Task ExecuteAsync<TSource, TTarget>(SdbToConformedRelationship<TSource, TTarget> relationship)
            where TSource : class, ServiceDatabase.IServiceDatabaseObject
            where TTarget : ConformedDbModels.ConformedBase
            => ExecuteAsync(relationship.GetType().Name, relationship.ExecuteSafeInsertAsync, relationship.ExecuteSafeUpdateAsync);

        /// <summary>
        /// Inserts the missing records of the relationship and updates none, for records (such as
        /// headers whose lines follow) that are only ever added.
        /// </summary>
        protected Task ExecuteInsertAsync<TSource, TDestination>(ConformedToSdbRelationship<TSource, TDestination> relationship)
            where TSource : ConformedDbModels.ConformedBase
            where TDestination : class, ServiceDatabase.IServiceDatabaseObject
            => ExecuteInsertAsync(relationship.GetType().Name, relationship.ExecuteSafeInsertAsync);

        /// <summary>
        /// Inserts the missing records of the relationship and updates none.
        /// </summary>
        protected Task ExecuteInsertAsync<TSource, TTarget>(SdbToConformedRelationship<TSource, TTarget> relationship)
            where TSource : class, ServiceDatabase.IServiceDatabaseObject
            where TTarget : ConformedDbModels.ConformedBase
            => ExecuteInsertAsync(relationship.GetType().Name, relationship.ExecuteSafeInsertAsync);

        /// <summary>
        /// Updates the changed records of the relationship and inserts none; returns what the
        /// update reported.
        /// </summary>
        protected async Task<UpdateSynchronizerResult> ExecuteUpdateAsync<TSource, TDestination>(ConformedToSdbRelationship<TSource, TDestination> relationship)
            where TSource : ConformedDbModels.ConformedBase
            where TDestination : class, ServiceDatabase.IServiceDatabaseObject
        {
            var name = relationship.GetType().Name;
            Log.Info($"Starting {name}.");

            var updated = await relationship.ExecuteSafeUpdateAsync();
            Log.Info($"{name} updated {updated.RowsUpdated} records. {string.Join(" ", updated.Messages)}");
            return updated;
        }

        /// <summary>
        /// Runs the C# script of a sync option (when there is one) against the relationship before
        /// it is executed, so the script can change its mappings; the script sees the relationship
        /// as ConformedRelationship and its SyncOptions. A null or blank script does nothing.
        /// </summary>
        protected async Task TryExecuteScriptAsync<TSource, TTarget>(ConformedRelationship<TSource, TTarget> relationship, string script)
            where TSource : class
            where TTarget : class
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return;
            }

            Log.Info($"Running the script of {relationship.GetType().Name}.");
            await RunScript(script, new RelationshipScriptGlobals<TSource, TTarget> { ConformedRelationship = relationship, SyncOptions = relationship.SyncOptions });
        }

        /// <summary>
        /// Inserts the rows that a relationship without sync columns (one service database table
        /// into another, or service database records into conformed addresses) selects and its
        /// destination lacks, on the connection of the context that holds the destination table.
        /// </summary>
        protected async Task ExecuteInsertAsync<TSource, TDestination>(TableRelationshipDefinition<TSource, TDestination> relationship)
            where TSource : class
            where TDestination : class
        {
            var name = relationship.GetType().Name;
            Log.Info($"Starting {name}.");

            var context = ((EntityTableProvider)relationship.TableProvider).Contexts
                .First(c => EntityTableProvider.SetExists(c, typeof(TDestination)));
            var inserted = await context.Database.ExecuteSqlCommandAsync(relationship.GenerateInsertSql());
            Log.Info($"{name} inserted {inserted} records.");
        }

        /// <summary>
        /// Runs the C# script of a sync option (when there is one) against a relationship without
        /// sync options before it is executed; the script sees it as Relationship, with this runner
        /// as ServiceRunner and Log as Logger. A null or blank script does nothing.
        /// </summary>
        protected async Task TryExecuteScriptAsync<TSource, TTarget>(TableRelationshipDefinition<TSource, TTarget> relationship, string script)
            where TSource : class
            where TTarget : class
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return;
            }

            Log.Info($"Running the script of {relationship.GetType().Name}.");
            await RunScript(script, new SynchronizerScriptGlobalsGeneric<TSource, TTarget>(this, relationship, Log));
        }

        private async Task ExecuteInsertAsync(string name, Func<Task<InsertSynchronizerResult>> insert)
        {
            Log.Info($"Starting {name}.");

            var inserted = await insert();
            Log.Info($"{name} inserted {inserted.RowsInserted} records ({inserted.MatchedSystemKeysInserted} matched on business keys). {string.Join(" ", inserted.Messages)}");
        }

        private async Task ExecuteAsync(string name, Func<Task<InsertSynchronizerResult>> insert, Func<Task<UpdateSynchronizerResult>> update)
        {
            Log.Info($"Starting {name}.");

            var inserted = await insert();
            Log.Info($"{name} inserted {inserted.RowsInserted} records ({inserted.MatchedSystemKeysInserted} matched on business keys). {string.Join(" ", inserted.Messages)}");

            var updated = await update();
            Log.Info($"{name} updated {updated.RowsUpdated} records. {string.Join(" ", updated.Messages)}");
        }
    }
}
