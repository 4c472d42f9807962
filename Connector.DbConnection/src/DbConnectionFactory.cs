namespace Connector.DbConnection
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    using Connector.Core;

    /// <summary>
    /// Provides a data connection factory for database connections.
    /// </summary>
    public class DbConnectionFactory : IDataConnectionFactory
    {
        /// <summary>
        /// Creates an instance of <see cref="DbDataConnection"/>.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>A connection.</returns>
        public IDataConnection CreateConnection(IConfiguration configuration)
        {
            var providerName = (string)configuration.GetSetting(nameof(DbConnectionFactoryConfig.ProviderName));
            // GetFactory throws for a provider name that isn't registered, so only a registered
            // provider reaches the null check.
            var dbConnection = DbProviderFactories.GetFactory(providerName).CreateConnection();
            if (dbConnection == null)
            {
                throw new InvalidOperationException(
                    "DbProviderFactories unable to create a connection with provider " + providerName);
            }

            // Setting the connection string does not open the connection; a bad string only fails
            // when a query first runs.
            dbConnection.ConnectionString = (string)configuration.GetSetting(
                nameof(DbConnectionFactoryConfig.ConnectionString));

            return new DbDataConnection(dbConnection);
        }

        /// <summary>
        /// Validates the configuration
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>Any errors.</returns>
        public IEnumerable<IValidationError> Validate(IConfiguration configuration)
        {
            // Both settings must be present as strings; CreateConnection casts them without
            // checking.
            return configuration.HasSettingsOfType<string>(
                nameof(DbConnectionFactoryConfig.ProviderName),
                nameof(DbConnectionFactoryConfig.ConnectionString));
        }
    }
}
