/*
 * Reads the MSCO company parameter rows for each configured company and yields them one at a time
 * as JObjects, custom fields included. One connection serves every company. Because the method is
 * an iterator, the connection opens on first enumeration and is disposed when enumeration finishes
 * or the enumerator is disposed.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ms.v2.company_parameters
{
    public class CompanyParametersDataReader : DataReaderBase
    {
        public CompanyParametersDataReader(ViewpointSystemConfig systemConfig,
            ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var conn = GetOpenConnection();
            
            foreach (var company in companyConfigSquashed.Companies)
            {
                // WITH (NOLOCK) reads without taking shared locks, so rows from uncommitted
                // transactions can appear.
                var entries = conn.QueryForJObjectWithCustomFields(
                    "\r\n                            SELECT * \r\n                            FROM MSCO WITH (NOLOCK) \r\n                            WHERE MSCo = @MSCo",
                    new Dictionary<string, object>
                    {
                        { "@MSCo", company }
                    });

                foreach (var entry in entries)
                {
                    yield return entry;
                }
            }
        }
    }
}
