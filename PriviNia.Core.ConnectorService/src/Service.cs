using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using PriviNia.Core.ConnectorService.Common.HttpServer.Models;

namespace PriviNia.Core.ConnectorService
{
    /// <summary>
    /// A long-running part of the Connector Service: Start runs RunAsync in the background until
    /// Stop cancels CancellationToken. The jobs it started are kept in InternalTasks until they end.
    /// </summary>
    public abstract class Service
    {
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        protected CancellationToken CancellationToken => _cancellationTokenSource.Token;

        protected ConcurrentDictionary<Task, RunningServiceInfo> InternalTasks { get; } = new ConcurrentDictionary<Task, RunningServiceInfo>();

        protected abstract Task RunAsync();

        public void Start()
        {
            Task.Run(RunAsync);
        }

        /// <summary>
        /// Cancels the run and waits for the jobs still running, so each one signals how it ended.
        /// </summary>
        public async Task Stop()
        {
            _cancellationTokenSource.Cancel();
            await Task.WhenAll(InternalTasks.Keys.ToArray());
        }
    }
}
