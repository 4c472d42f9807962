using Connector.Core;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace Connector
{
    /// <inheritdoc />
    public abstract class DataConnection<TConfiguration> : IDataConnection
        where TConfiguration : IConfiguration
    {
        /// <inheritdoc />
        public abstract void Dispose();

        /// <inheritdoc />
        public abstract IEnumerable<IValidationError> Validate(IConfiguration configuration);

        /// <inheritdoc />
        public abstract IDataSchemaField[] GetDataSchema(IDataReader reader);

        /// <inheritdoc />
        public Task<IDataResultSet> GetDataAsync(IConfiguration configuration)
            => GetDataAsync((TConfiguration)configuration);

        /// <inheritdoc />
        public abstract Task<IDataReader> GetDataReaderAsync(TConfiguration configuration);

        /// <inheritdoc />
        public Task<IDataReader> ExecuteDataReaderAsync(IConfiguration configuration)
            => GetDataReaderAsync((TConfiguration)configuration);

        /// <inheritdoc />
        public abstract Task<IDataResultSet> GetDataAsync(TConfiguration configuration);
    }
}
