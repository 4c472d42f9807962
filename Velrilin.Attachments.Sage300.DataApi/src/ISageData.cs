/*
 * Declares the data operations for one Sage 300 table whose rows map to T: column metadata, typed
 * and JObject reads, an existence check, inserts of a row and of its custom fields, and updates.
 * Most reads come in pairs, one of which takes an open connection from the caller. The add and
 * change handlers use those overloads to run the column lookup, validation and writes on one
 * connection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.DataApi
{
    /// <summary>
    /// Reads and writes the rows of one Sage 300 table as T (SageData&lt;T&gt;).
    /// </summary>
    public interface ISageData<T>
    {
        IEnumerable<SageColumn> GetSageColumns(string tableName);
        IEnumerable<SageColumn> GetSageColumns(string tableName, IDbConnection connection);
        IEnumerable<T> Read(SageDataReadParameters parameters);
        IEnumerable<T> Read(SageDataReadParameters parameters, IDbConnection connection);
        IEnumerable<JObject> ReadJObject(SageDataReadParameters parameters, bool moveRenamed = true);
        IEnumerable<JObject> ReadJObject(SageDataReadParameters parameters, IDbConnection connection, bool moveRenamed = true);
        bool CheckIfExists(SageDataReadParameters parameters, IDbConnection connection);
        void Insert(string tableName, T Input, OdbcConnection connection);
        void InsertCustomFields(string tableName, IDictionary<string, object> customFields, OdbcConnection connection);
        void UpdateCustomFields(string tableName, IDictionary<string, object> customFields, OdbcConnection connection);
        int Update(SageDataUpdateParameters<T> parameters);
        int Update(SageDataUpdateParameters<T> parameters, OdbcConnection connection);
    }
}
