/*
 * Streams release-retention batch entry rows from the APReleaseRetention table as JSON objects,
 * one company at a time. The overridden reader walks each company in the squashed config and
 * lazily yields the rows of the per-company query. A new connection is opened for each company and
 * is used only while that company's rows are being enumerated.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
namespace Velrilin.Attachments.Vista.ap.v2.rel_ret_bat_entries
{
    public class RelRetainageBatchEntryDataReader : DataReaderBase
    {
        public RelRetainageBatchEntryDataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger)
        { }

        /// <summary>
        /// NOLOCK reads without taking shared locks, so uncommitted changes can be returned. The
        /// ORDER BY keeps each company's rows in a stable month, batch and sequence order.
        /// </summary>
        private const string SQL = @"SELECT *
            FROM APReleaseRetention WITH (NOLOCK)
            WHERE Co = @Co
            ORDER BY Co, Mth, BatchId, BatchSeq";

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (int company in companyConfigSquashed.Companies)
            {
                foreach (var obj in GetViewpointObjects(company))
                {
                    yield return obj;
                }
            }
        }

        private IEnumerable<JObject> GetViewpointObjects(int company)
        {
            // Because this is an iterator, the connection stays open until the caller finishes or
            // disposes the enumeration.
            using (var conn = GetOpenConnection())
            {
                var parameters = new Dictionary<string, object>()
                {
                    { "@Co", company }
                };

                IEnumerable<JObject> results =
                    conn.QueryForJObjectWithCustomFields(
                        SQL,
                        parameters,
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                        {
                            { "BatchTransType", DbConnectionExtensions.TrimRightIfString }
                        }
                    );

                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }
    }
}
