using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Core.Commands
{
    /// <summary>
    /// Base of a [SystemCommand] handler: the Connector Service resolves the handler with its
    /// context (the request read from the command data and the typed system config), calls
    /// ValidateAsync, and calls ExecuteAsync only when validation returned no errors.
    /// </summary>
    public abstract class SystemCommandRequestHandler<TRequest, TSystemConfig>
    {
        protected SystemCommandRequestHandler(ISystemCommandContext<TRequest, TSystemConfig> context)
        {
            Context = context;
        }

        public ISystemCommandContext<TRequest, TSystemConfig> Context { get; }

        public abstract Task<SystemCommandResult> ExecuteAsync(CancellationToken cancellationToken);

        public abstract Task<IEnumerable<ErrorDescription>> ValidateAsync(CancellationToken cancellationToken);
    }
}
