/*
 * Reads every earn type from HQET, ordered by EarnType. It applies no filter from the company
 * configuration and no child joins, and it yields each row as a JObject.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.hq.v2.earn_types
{
    public class DataReader : DataReaderBase
    {
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config
        ) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            {
                // The NOLOCK hint reads HQET without taking shared locks, so rows from uncommitted
                // transactions can appear.
                var data = connection.QueryForJObjectWithCustomFields(
                    @"
    SELECT * 
    FROM HQET WITH (NOLOCK) 
    ORDER BY EarnType"
                );

                // The connection stays open until the caller finishes enumerating these rows.
                foreach (var x in data)
                    yield return x;
            }
        }
    }
}
