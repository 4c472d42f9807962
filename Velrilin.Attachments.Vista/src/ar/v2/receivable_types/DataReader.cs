/*
 * Reads ARRT rows for the configured companies in one query and streams them to DataReaderBase as
 * JObjects, sorted by company and then RecType.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.receivable_types
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// Deferred iterator: the connection opens on first enumeration and is disposed when
        /// enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Every company number is wrapped as an InClauseValue and the list is bound as
            // @ARCo_List.
            var parameters = companyConfigSquashed.Companies.Select(ARCo => new DbConnectionExtensions.InClauseValue { Value = ARCo }).ToList();

            using (var conn = GetOpenConnection())
            {
                // NOLOCK reads without shared locks, so uncommitted rows can be returned.
                var jObjects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM ARRT WITH (NOLOCK) 
                        WHERE ARCo in (@ARCo_List)
                        ORDER BY ARCo, RecType",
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
