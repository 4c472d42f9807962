/*
 * Base for Sage 300 data accessors. It stores a connection string and opens a new ODBC connection
 * on request, and the caller owns each returned connection and must dispose it.
 */
using System.Data.Odbc;
using Dapper;

namespace Velrilin.Attachments.Sage300.DataAccess
{
    public abstract class Sage300OdbcAccessorBase
    {
        protected string ConnectionString { get; }

        public Sage300OdbcAccessorBase(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Each call creates and opens a separate connection, and Open throws when the connection
        /// cannot be established.
        /// </summary>
        internal OdbcConnection GetOpenConnection()
        {
            var conn = new OdbcConnection(ConnectionString);
            conn.Open();
            return conn;
        }
    }
}
