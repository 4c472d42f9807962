/*
 * Reads every vSMCostType row of the configured companies as JSON objects with one IN-list query;
 * rows come back in no set order because the query has no ORDER BY.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace Velrilin.Attachments.Vista.sm.v2.cost_types
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var sql = @"
                select * 
                from vSMCostType with (nolock)
                where SMCo in (@SMCoList)
            ";

            // Each company is wrapped in InClauseValue for the @SMCoList IN list; for companies 1
            // and 5 the clause covers both.
            var companyList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            var args = new Dictionary<string, object> { { "@SMCoList", companyList } };
            var jObjectsEnumerable = this.GetOpenConnection().QueryForJObjectWithCustomFields(sql, args);
            foreach (var rowJO in jObjectsEnumerable)
            {
                yield return rowJO;
            }
        }
    }
}
