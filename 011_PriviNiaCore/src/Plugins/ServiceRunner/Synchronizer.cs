using System;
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
