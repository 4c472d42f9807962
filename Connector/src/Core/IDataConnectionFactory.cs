using System.Collections.Generic;

namespace Connector.Core
{
    /// <summary>
    /// Creates data connections from a connection configuration.
    /// </summary>
    public interface IDataConnectionFactory
    {
        /// <summary>
        /// Creates a connection.
        /// </summary>
        IDataConnection CreateConnection(IConfiguration configuration);

        /// <summary>
        /// Validates a connection configuration.
        /// </summary>
        IEnumerable<IValidationError> Validate(IConfiguration configuration);
    }
}
