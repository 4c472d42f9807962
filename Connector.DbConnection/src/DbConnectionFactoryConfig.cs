namespace Connector.DbConnection
{
    using System.ComponentModel.DataAnnotations;

    using Connector.Core;

    /// <summary>
    /// Configuration for connecting to a database.
    /// </summary>
    public class DbConnectionFactoryConfig : Configuration
    {
        /// <summary>
        /// Gets or sets the provider name.
        /// </summary>
        [Required]
        public string ProviderName { get; set; }

        /// <summary>
        /// Gets or sets the connection string for the provider.
        /// </summary>
        [Required]
        public string ConnectionString { get; set; }
    }
}
