/*
 * Overrides DataReaderBase.GetViewpointObjects to read ARCO rows for all configured companies in
 * one query and return each row as a JObject, sorted by company.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// As an iterator using yield return, nothing runs until the caller enumerates; the
        /// connection opens on the first MoveNext and is disposed when enumeration ends or the
        /// enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company number becomes an InClauseValue, all bound together to @ARCo_List.
            var parameters = companyConfigSquashed.Companies.Select(ARCo => new DbConnectionExtensions.InClauseValue { Value = ARCo }).ToList();

            using (var conn = GetOpenConnection())
            {
                // NOLOCK reads without taking shared locks, so returned rows can include
                // uncommitted changes.
                var jObjects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM ARCO WITH (NOLOCK) 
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
