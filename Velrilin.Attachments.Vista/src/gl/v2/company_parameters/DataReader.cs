/*
 * Yields the GLCO rows of the configured companies through one connection and one IN-clause query.
 * The sequence is read lazily, so the connection lives as long as the caller keeps enumerating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Reads the GLCO rows of the configured companies, ordered by GLCo.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The company list is wrapped in InClauseValue objects and bound to @GLCo_List, so
                // one query covers every configured company instead of one query per company.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
                var rows = conn.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM GLCO WITH (NOLOCK)
                    WHERE GLCo in (@GLCo_List)
                    ORDER BY GLCo",
                    new Dictionary<string, object> { { "@GLCo_List", companies } },
                    propertyOperations: null);
                foreach (var row in rows)
                {
                    yield return row;
                }
            }
        }
    }
}
