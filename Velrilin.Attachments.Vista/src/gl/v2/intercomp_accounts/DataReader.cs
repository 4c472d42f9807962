/*
 * Yields every GLIA row on one connection, ordered by ARGLCo and then APGLCo.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.intercomp_accounts
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                const string Query = @"SELECT *
                        FROM GLIA WITH (NOLOCK) 
                        ORDER BY ARGLCo, APGLCo";

                // The query has no parameters and no WHERE clause, so the configured company list
                // plays no part. Rows for all companies are returned and read lazily as the caller
                // enumerates.
                foreach (var obj in conn.QueryForJObjectWithCustomFields(Query))
                {
                    yield return obj;
                }
            }
        }
    }
}
