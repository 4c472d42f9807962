/*
 * Returns an already opened SqlConnection; the caller owns it and must dispose it.
 */
using System.Data.SqlClient;

namespace PriviNia.Partners.SeltaZa
{
    public static class SqlHelper
    {
        public static SqlConnection GetOpenConnection(string connectionString)
        {
            var connection = new SqlConnection(connectionString);
            connection.Open();
            return connection;
        }
    }
}
