/*
 * Reads SMCall rows as JSON objects in one of two ways: all calls of the configured companies in
 * one IN-list query ordered by company and call, or a single call by SMCallID. The change handler
 * uses the single lookup to re-read a call after saving. CallHandlerKey holds the three columns
 * that identify a call.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Velrilin.Attachments.Vista.sm.v2.call_handlers
{
    public class CallHandlersDataReader : DataReaderBase
    {
        /// <summary>
        /// Rows of the configured companies are returned, ordered by company then call.
        /// </summary>
        private const string CALL_HANDLER_QUERY = "select * from SMCall with (nolock) where SMCo in (@SMCoList) order by SMCo, Call";

        public CallHandlersDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterConfig config) : base(systemConfig, logger) { }
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company is wrapped in InClauseValue for the @SMCoList IN list; the
                // connection stays open until enumeration ends.
                foreach (var dto in conn.QueryForJObjectWithCustomFields(CALL_HANDLER_QUERY, new Dictionary<string, object> { { "@SMCoList", companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() } }))
                {
                    yield return dto;
                }
            }
        }

        public JObject GetCallHandlerFromID(int callHandlerId)
        {
            using (var conn = GetOpenConnection())
            {
                const string query = "select * from SMCall with (nolock) where SMCallID = @SMCallID";
                // Returns null when no row has that ID; FirstOrDefault runs before the connection
                // is disposed.
                return conn.QueryForJObjectWithCustomFields(query, new Dictionary<string, object> { { "@SMCallID", callHandlerId } }).FirstOrDefault();
            }
        }
    }
}

namespace Velrilin.Attachments.Vista.sm.v2.call_handlers._Models
{
    public class CallHandlerKey
    {
        public int SMCallID { get; set; }
        public int SMCo { get; set; }
        public int Call { get; set; }
    }
}
