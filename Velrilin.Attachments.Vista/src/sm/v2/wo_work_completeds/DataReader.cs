/*
 * Reads SMWorkCompleted rows from the Viewpoint database as JObjects through the custom-field
 * query helper. It can read every row for each configured company, optionally only from a minimum
 * work order number up, or it can read a single row by KeyID. Both readers are lazy iterators. The
 * connection opens on the first MoveNext and is disposed when enumeration finishes or the
 * enumerator is disposed, so callers that stop early, such as FirstOrDefault, still release it.
 */
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.sm.v2.wo_work_completeds
{
    public class DataReader : DataReaderBase
    {
        readonly ILogger _logger;
        /// <summary>
        /// Supplies the optional lower bound on WorkOrder; only the company-wide query reads it.
        /// </summary>
        readonly WorkOrderNumberFilterConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, WorkOrderNumberFilterConfig config)
            : base(systemConfig, logger)
        {
            _logger = logger;
            _config = config;
        }

        /// <summary>
        /// Runs one company query per entry in Companies and concatenates the results lazily in
        /// list order; an empty list yields nothing and opens no connection.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            return companyConfigSquashed.Companies.SelectMany(GetWorkOrderCompleted);
        }

        public IEnumerable<JObject> GetWorkOrderCompleted(int company)
        {
            // The WHERE text is spliced into {0} by String.Format, while every value is sent as a
            // parameter. Example: with MinimumWorkOrderNumber 500 the clause becomes "woc.SMCo =
            // @SMCo AND woc.WorkOrder >= @ConfigWorkOrder" with @ConfigWorkOrder = 500; when it is
            // null the clause is the company test alone.
            var whereStatement = "woc.SMCo = @SMCo";
            var queryString = @"
                    SELECT   woc.*
                    FROM     SMWorkCompleted woc WITH (NOLOCK)
                    WHERE    {0}
                    ORDER BY woc.SMCo, woc.WorkOrder";
            int quantityLimit = 3000;

            Dictionary<string, object> queryParameters;

            using (var conn = GetOpenConnection())
            {
                queryParameters =
                    new Dictionary<string, object>
                    {
                        {"@SMCo", company}
                    };

                if (_config.MinimumWorkOrderNumber != null)
                {
                    queryParameters.Add("@ConfigWorkOrder", _config.MinimumWorkOrderNumber.Value);
                    whereStatement = whereStatement + " AND woc.WorkOrder >= @ConfigWorkOrder";
                }

                queryString = String.Format(queryString, whereStatement);

                // 3000 is passed as the helper's final argument, the same position where the KeyID
                // reader passes 60.
                var objectEnumerable =
                    conn.QueryForJObjectWithCustomFields(queryString, queryParameters,
                        null, null, null, null,
                        quantityLimit);

                foreach (var jObject in objectEnumerable)
                {
                    yield return jObject;
                }
            }
        }
        public IEnumerable<JObject> GetWorkOrderCompletedByKeyId(int company, long keyId)
        {
            // SMCo and KeyID together select the row the handler just saved, but the method yields
            // whatever rows the query returns.
            const string queryString = @"SELECT * 
                FROM SMWorkCompleted WITH (NOLOCK)
                WHERE SMCo = @SMCo AND KeyID = @KeyID";

            var queryParameters =
                    new Dictionary<string, object>
                    {
                        {"@SMCo", company},
                        {"@KeyID", keyId}
                    };

            const int timeout = 60;

            using (var conn = GetOpenConnection())
            {
                var objectEnumerable =
                    conn.QueryForJObjectWithCustomFields(queryString, queryParameters,
                        null, null, null, null,
                        timeout);

                foreach (var jObject in objectEnumerable)
                {
                    yield return jObject;
                }
            }
        }
    }
}
