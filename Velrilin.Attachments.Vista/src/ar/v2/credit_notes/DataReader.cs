/*
 * Reads bARCN credit-note rows for the configured companies in a single query and streams each row
 * back to DataReaderBase as a JObject.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.credit_notes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// Being an iterator, the body runs only once the caller starts enumerating the result, not
        /// when the method is called.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each configured company becomes a bound value in @ARCo_List. Credit notes are read
            // from bARCN, ordered by company only. Rows within a company have no guaranteed order.
            var parameters = companyConfigSquashed.Companies.Select(ARCo => new DbConnectionExtensions.InClauseValue { Value = ARCo }).ToList();

            // The connection stays open for the whole enumeration and is disposed when the loop
            // completes or the caller disposes the enumerator early.
            using (var conn = GetOpenConnection())
            {
                // NOLOCK reads without shared locks, so rows written by uncommitted transactions
                // may appear.
                var jObjects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM bARCN WITH (NOLOCK) 
                        WHERE ARCo in (@ARCo_List)
                        ORDER BY ARCo",
                    new Dictionary<string, object>
                    {
                        { "@ARCo_List", parameters }
                    }
                    );

                foreach (var jObject in jObjects)
                {
                    yield return jObject;
                }
            }
        }
    }
}
