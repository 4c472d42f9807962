/*
 * Base for readers that load rows from a SQL Server database through an injected client and return
 * them to the host as JSON objects. GetDataAsync is the IDataReader entry point. It logs, awaits
 * the abstract GetFoundationDataAsync that each subclass supplies, and logs again before returning
 * that result unchanged. GetUDFDataAsync is a helper subclasses can call to load extra column
 * values stored for a named table and pivot them into one JObject per row_unique_id.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.Models;
using PriviNia.Core.Partners;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation
{
    public abstract class FoundationDataReaderBase : PriviNia.Core.Partners.IDataReader
    {
        /// <summary>
        /// Shared with subclasses for their own queries; GetUDFDataAsync uses its
        /// GetDataWithTrimmedStringsAsync.
        /// </summary>
        protected readonly IFoundationClient SQLClient;

        protected readonly ILogger Logger;

        public FoundationDataReaderBase(IFoundationClient sqlClient, ILogger logger)
        {
            SQLClient = sqlClient;
            Logger = logger;
        }
        public async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            Logger.Info("Starting DataReader");

            // Nothing here catches exceptions, so a failure in the subclass propagates to the
            // caller and the success message is not logged.
            var results = await GetFoundationDataAsync(cancellationToken);

            Logger.Info("Data retrieved successfuly; returning.");
            return results;
        }

        public abstract Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken);

        public async Task<IEnumerable<JObject>> GetUDFDataAsync(string table_name)
        {

            // Joins each stored value to its column name via new_col_seq, and the column map to
            // the table master via table_number. Only columns of the table passed in as
            // @table_name are returned, ordered by company_no then row_unique_id.
            string sql = @"SELECT 
                    udf_new_col_data.row_unique_id, 
                    udf_new_col_data.new_col_value, 
                    udf_new_col_map.new_col_name
                FROM 
                    udf_new_col_data WITH(NOLOCK)
                JOIN udf_new_col_map WITH(NOLOCK) ON 
                    udf_new_col_data.new_col_seq = udf_new_col_map.new_col_seq 
                JOIN udf_table_master WITH(NOLOCK) ON 
                    udf_new_col_map.table_number = udf_table_master.table_number
                WHERE 
                    udf_table_master.table_name = @table_name
                ORDER BY 
                    company_no, row_unique_id";

            var udfResults = await SQLClient.GetDataWithTrimmedStringsAsync<UserDefinedFields>(sql, new { table_name });
            // Distinct keeps first-seen order, so output follows the query order. Example: rows
            // (5, "A", color), (5, "B", size), (7, "C", color) become {row_unique_id:5, color:"A",
            // size:"B"} and {row_unique_id:7, color:"C"}. JObject.Add throws if a row repeats a
            // column name or has a column named row_unique_id. No rows gives an empty list.
            return udfResults
                .Select(o => o.row_unique_id)
                .Distinct()
                .Select(rowId =>
                {
                    var udf = new JObject
                    {
                        { "row_unique_id", rowId }
                    };
                    // Scans the whole result again for each distinct id.
                    foreach (var item in udfResults.Where(o => o.row_unique_id == rowId))
                    {
                        udf.Add(item.new_col_name, item.new_col_value);
                    }

                    return udf;
                }
                ).ToList();
        }
    }
}
