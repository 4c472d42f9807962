/*
 * Contract for creating a database connection, either a default one or one for a named database.
 */
using System.Data;

namespace PriviNia.Core
{
    public interface IDbConnectionFactory
    {
        IDbConnection CreateConnection();
		IDbConnection CreateConnection(string databaseName);
        
    }
}
