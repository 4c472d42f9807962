/*
 * Streams HRDP rows as JSON objects over a single connection, limited to the configured HR
 * companies when any are given.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.hr.v2.resource_dependents
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
          // With no companies, the WHERE clause is left out and every HRDP row is read. With
          // companies 1 and 5, the text becomes SELECT * FROM HRDP WITH (NOLOCK) WHERE HRCo IN
          // (@HRCoList);.
          var query = @"SELECT * FROM HRDP WITH (NOLOCK)" + (companyConfigSquashed.Companies.Count() > 0 ? " WHERE HRCo IN (@HRCoList)" : "") + ";";
          var commandParams = new Dictionary<string, object>() { { "@HRCoList", companyConfigSquashed.Companies.Select(i => new DbConnectionExtensions.InClauseValue { Value = i }).ToList() } };
          using (var conn = GetOpenConnection())
          {
            foreach (var parsed in conn.QueryForJObjectWithCustomFields(query, commandParams, timeout: 60))
            {
              yield return parsed;
            }
          }
        }
    }
}
