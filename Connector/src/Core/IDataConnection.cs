using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Connector.Core
{
    /// <summary>
    /// A connection to a data source that runs queries described by a configuration.
    /// </summary>
    public interface IDataConnection : IDisposable
    {
        /// <summary>
        /// Validates a query configuration.
        /// </summary>
        IEnumerable<IValidationError> Validate(IConfiguration configuration);

        /// <summary>
        /// Gets the result schema from a data reader.
        /// </summary>
        IDataSchemaField[] GetDataSchema(IDataReader reader);

        /// <summary>
        /// Runs a query and returns its rows with their schema.
        /// </summary>
        Task<IDataResultSet> GetDataAsync(IConfiguration configuration);

        /// <summary>
        /// Runs a query and returns a data reader over its rows.
        /// </summary>
        Task<IDataReader> ExecuteDataReaderAsync(IConfiguration configuration);
    }
}
