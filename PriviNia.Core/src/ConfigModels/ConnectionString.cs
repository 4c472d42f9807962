using System.Data.SqlClient;

namespace PriviNia.Core.ConfigModels
{
    /// <summary>
    /// SQL Server connection settings, put together into an ADO.NET connection string.
    /// </summary>
    public class ConnectionString
    {
        public string Server { get; set; }

        public string Database { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Windows authentication; the user name and password are then left out.
        /// </summary>
        public bool IsTrustedConnection { get; set; }

        public string GetFullConnectionString()
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = Server ?? string.Empty,
                InitialCatalog = Database ?? string.Empty,
                IntegratedSecurity = IsTrustedConnection
            };
            if (!IsTrustedConnection)
            {
                builder.UserID = Username ?? string.Empty;
                builder.Password = Password ?? string.Empty;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// True when there is a server and a database, and either Windows authentication or a user
        /// name.
        /// </summary>
        public bool IsValidConnectionString()
        {
            return !string.IsNullOrWhiteSpace(Server) && !string.IsNullOrWhiteSpace(Database)
                   && (IsTrustedConnection || !string.IsNullOrWhiteSpace(Username));
        }
    }
}
