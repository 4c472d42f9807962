/*
 * Reads AP pay types from APPT for every configured company in a single query and yields each row
 * as a JObject, with GLAcct right-trimmed when it is a string.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.pay_types
{
    /// <summary>
    /// APPT
    /// </summary>
    public class DataReader : Velrilin.Attachments.Vista.CacheWriter.DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {

#pragma warning disable CS1570 // XML comment has badly formed XML
                // Each company value is wrapped in an InClauseValue, and the whole list is bound
                // to the single @APCo_List parameter used in the IN clause.
                var APCo_inClauseValues = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // NOLOCK lets the read skip shared locks, so rows from uncommitted transactions
                // may appear. Rows come back sorted by company, then by pay type.
                var sql = @"
                    SELECT *
                    FROM APPT WITH (NOLOCK)
                    WHERE APCo in (@APCo_List)
                    ORDER BY APCo, PayType
                    ";

     
                var query = conn.QueryForJObjectWithCustomFields(sql, parameters: new Dictionary<string, object>()
                {
                    ["@APCo_List"] = APCo_inClauseValues
                    
                },
                propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    ["GLAcct"] = DbConnectionExtensions.TrimRightIfString
                }
                );

                // Because the yield sits inside the using block, the connection stays open until
                // the caller finishes enumerating or disposes the enumerator.
                foreach (var obj in query)
                {
                    yield return obj;
                }
#pragma warning restore CS1570 // XML comment has badly formed XML
            }
        }
    }
}
