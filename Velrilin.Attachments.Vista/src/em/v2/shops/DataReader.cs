/*
 * Reads every EMSX row for the configured companies in one query and streams each as a JObject
 * through QueryForJObjectWithCustomFields.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Dapper;
using PriviNia.Core.SystemInterface;
using GnetLogger;


namespace Velrilin.Attachments.Vista.em.v2.shops
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.shops.ObjectCacheEndpoint;

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config) : base(systemConfig, logger) { }
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The company list is wrapped as InClauseValue items so that the single IN @EMCo
                // parameter covers all configured companies at once.
                foreach (var item in conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                FROM EMSX WITH (NOLOCK)
                WHERE EMCo IN @EMCo",
                        new { EMCo = companyConfigSquashed.Companies.Select(i => new DbConnectionExtensions.InClauseValue { Value = i }) }))
                {
                    // Yielding inside the using keeps the connection open until the caller has
                    // consumed the rows or disposed the enumerator.
                    yield return item;
                }
            }
        }
    }
}
