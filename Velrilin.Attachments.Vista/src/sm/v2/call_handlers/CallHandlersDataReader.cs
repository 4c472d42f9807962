/*
 * Supplies the call-handler cache with every SMCall row, custom fields included, for the
 * configured companies. The base class decides when GetViewpointObjects is called. Rows are
 * yielded one at a time over a connection that stays open until enumeration ends or the enumerator
 * is disposed.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;


namespace Velrilin.Attachments.Vista.sm.v2.call_handlers
{
    public class CallHandlersDataReader : DataReaderBase
    {
        private const string CALL_HANDLER_QUERY = "select * from SMCall with (nolock) where SMCo in (@SMCoList) order by SMCo, Call";

        public CallHandlersDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// Every SMCall row of the configured companies is read, ordered by SMCo and Call.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var sqlConn = this.GetOpenConnection())
            {
                // The company list is wrapped as InClauseValue items and bound to the @SMCoList
                // placeholder in the IN clause.
                foreach (var res in sqlConn.QueryForJObjectWithCustomFields(CALL_HANDLER_QUERY, new Dictionary<string, object> { { "@SMCoList", companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList() } }))
                {
                    yield return res;
                }
            }
        }

    }
}
