/*
 * A test service runner, registered under a display name with a configuration class that holds one
 * string. Running it waits 60 seconds and then returns, unless the injected cancellation token
 * ends the wait early.
 */
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;

using GnetLogger;

using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Core.ConnectorService
{
    public class SixtySecondTestServiceConfig : ConfigBase
    {
        public string TestString { get; set; }
    }
    [ServiceRunner("Sixty Second Test Service", typeof(SixtySecondTestServiceConfig))]
    public class SixtySecondTestService : IServiceRunner
    {


        /// <summary>
        /// Initializes a new instance of the <see cref="SixtySecondTestService"/> class.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        [ImportingConstructor]
        public SixtySecondTestService([Import("cancellationToken")] CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }

        public CancellationToken CancellationToken { get; private set; }
        public async Task RunAsync()
        {
            // If the token is cancelled during the 60000 ms wait, the delay ends with a
            // cancellation exception.
            await Task.Delay(60000, CancellationToken);
            // This covers a cancellation requested just as the delay completes.
            CancellationToken.ThrowIfCancellationRequested();
        }
    }

}
