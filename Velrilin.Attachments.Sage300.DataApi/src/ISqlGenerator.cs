using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.DataApi
{
    /// <summary>
    /// Builds the SQL text that SageData runs; SqlGenerator is the default, SetSqlGenerator swaps it.
    /// </summary>
    public interface ISqlGenerator
    {
        string Read(List<SageColumn> columns, SageDataReadParameters parameters);
        string CheckIfExists(SageDataReadParameters parameters);
        string Insert(List<SageColumn> columns, string tableName);
        string Update(List<SageColumn> columns, List<SageColumn> keys, string tableName);
    }
}
