/*
 * Reads HR resource master rows from HRRM as JSON objects, either streamed for the configured
 * companies through the base reader's override or fetched singly by KeyID.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.hr.v2.resource_master
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig
            , ILogger logger, CacheWriterObjectConfig config = null)
            : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company is wrapped in an InClauseValue so the whole list can be bound to the
            // single @HRCoList placeholder.
            var inClauseValueList = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

            var parms = new Dictionary<string, object>()
            {
                { "@HRCoList", inClauseValueList }
            };

            // When no companies are configured, the unfiltered query runs, so every HRRM row is
            // returned rather than none.
            var sql = (companyConfigSquashed.Companies.Count() > 0)
                ? @"SELECT * FROM HRRM WITH (NOLOCK) WHERE HRCo IN (@HRCoList);"
                : "SELECT * FROM HRRM WITH (NOLOCK);";

            // As an iterator, this opens the connection on the first MoveNext and holds it until
            // enumeration ends or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                foreach (var item in conn.QueryForJObjectWithCustomFields(sql, parms))
                {
                    yield return item;
                }
            }
        }

        public JObject GetViewpointObject(long keyID)
        {
            var QUERY = "SELECT * FROM HRRM WITH (NOLOCK) WHERE KeyID = @KeyID";
            var parms = new Dictionary<string, object>()
            {
                { "@KeyID", keyID }
            };

            using (var conn = GetOpenConnection())
            {
                // FirstOrDefault completes inside the using block, so the row is read while the
                // connection is open; it returns null when no row has that KeyID.
                return conn.QueryForJObjectWithCustomFields(sql: QUERY, parms).FirstOrDefault();
            }
        }
    }

}
