/*
 * Each call creates a new SqlConnection from the stored connection string and opens it before
 * returning it. The caller owns every connection returned and must close or dispose it; none is
 * reused or pooled by this class.
 */
using System.Data.SqlClient;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    public class SageSqlConnectionGenerator
    {
        private string ConnectionString { get; }

        public SageSqlConnectionGenerator(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public SqlConnection CreateNewSqlConnection()
        {
            var conn = new SqlConnection(ConnectionString);
            conn.Open();
            return conn;
        }
    }
}
