/*
 * Reads every row of one user-defined SQL table into JObjects for the ud_table_data cache and tags
 * each row with its table name in a __TableName column. The cache-writer path takes the table from
 * TableNameFilter and throws when it is blank. The refresh-cache path takes the table from an
 * Input. Both paths stream rows through GetRecords.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger.Models;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using PriviNia.Core.SystemInterface;
using System;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.ud.v2.ud_table_data
{
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private const string QUERY_USER_TABLE_DATA = @"SELECT @TableName AS __TableName, * 
                FROM 
                    {0} with (NOLOCK)
                ORDER BY
                    KeyID";

        private readonly DataReaderConfig _config;
        private readonly ILogger _logger;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger) {
            _config = config;
            _logger = logger;
        }

        // getting objects for all target tables will require a config setting.
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // A blank or whitespace-only filter is logged, then thrown, instead of being queried.
            if (string.IsNullOrWhiteSpace(_config.TableNameFilter))
            {
                _logger.Error("No TableName filter provided in the service configuration. No records will be written.");
                throw new Exception("No TableName filter provided in the service configuration. No records will be written.");
            }    
            return GetRecords(_config.TableNameFilter);            
        }

        // get objects for a specific table, which will be specified by referring job service.
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            // Inputs of any other type yield an empty sequence rather than an error.
            if (input is Input inputTyped)
            {
                return GetRecords(inputTyped.TableName);
            } else
            {
                return Enumerable.Empty<JObject>();
            }
        }

        /// <summary>
        /// Iterator: the connection opens when enumeration starts and is disposed when enumeration
        /// completes or the enumerator is disposed.
        /// </summary>
        private IEnumerable<JObject> GetRecords(string tableName)
        {
            using (var connection = GetOpenConnection())
            {
                foreach (var currentRecord in connection.QueryForJObjectWithCustomFields(sql: string.Format(QUERY_USER_TABLE_DATA, QuoteTableName(tableName)), new Dictionary<string, object> { { "@TableName", tableName } } )) {
                    yield return currentRecord;
                }
            }
        }

        private static string QuoteTableName(string tableName)
        {
            // Doubles each closing bracket, then wraps the name: my]tab becomes [my]]tab], and
            // null becomes [].
            return "[" + (tableName ?? string.Empty).Replace("]", "]]") + "]";
        }

        public Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            // Always completes with an empty sequence, whatever the input.
            return Task.FromResult(Enumerable.Empty<int>());
        }
    }
}
