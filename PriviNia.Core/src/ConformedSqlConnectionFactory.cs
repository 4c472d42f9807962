using Dapper;
using System.Data;
using System.Data.SqlClient;
using PriviNia.Core;

namespace PriviNia.Core
{
    /// <summary>
    /// Factory for accessing <see cref="IDbConnection"/> instances to the Conformed database
    /// </summary>
    public class ConformedSqlConnectionFactory : IDbConnectionFactory
    {
        /// <summary>
        /// Connection strings are read from App.config at each connection, not cached here.
        /// </summary>
        private readonly AppConfigConformedConnectionInfo ConnectionInfo;

        /// <summary>
        /// Creates a new <see cref="ConformedSqlConnectionFactory"/> instance
        /// </summary>
        public ConformedSqlConnectionFactory()
        {
            ConnectionInfo = new AppConfigConformedConnectionInfo();
        }

        #region IDbConnectionFactory Members

        /// <summary>
        /// Creates a new connection object.
        /// </summary>
        /// <returns>A new connection object.</returns>
        public IDbConnection CreateConnection()
        {
            // The caller owns and must dispose the returned connection, which is not opened here.
            return new SqlConnection(ConnectionInfo.ConformedConnectionString);
        }

        public IDbConnection CreateConnection(string databaseName)
        {
            // Plain concatenation: the partial string must already end just before the database
            // name.
            return new SqlConnection(ConnectionInfo.PartialConnectionString + databaseName);
        }

        #endregion IDbConnectionFactory Members
    }
}
