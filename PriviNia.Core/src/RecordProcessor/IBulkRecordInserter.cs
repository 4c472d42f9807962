/*
 * Inserts an array of records of type T into a named table over the given connection.
 */
using System.Data;
using System.Threading.Tasks;

namespace PriviNia.Core.RecordProcessor
{
    public interface IBulkRecordInserter
    {
        Task RunBulkInsertAsync<T>(IDbConnection connection, string tableName, T[] objectsToInsert);
    }
}
