/*
 * Streams every column of the EMCP rows for the configured EM groups as JSON objects, ordered by
 * EMGroup, EMType and Component. The connection from DataReaderBase is opened only once the caller
 * begins enumerating, and it stays open only while enumeration runs.
 */
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.em.v2.component_types
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.component_types.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The groups are bound as parameter values for the IN clause instead of being
                // concatenated into the SQL.
                var emGroups = companyConfigSquashed.EMGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

                // With SELECT *, each object's properties match whatever columns EMCP currently
                // has, and NOLOCK lets the read run without shared locks.
                var viewpointTypes = conn.QueryForJObjectWithCustomFields(@"
    SELECT *
    FROM EMCP WITH (NOLOCK)
    WHERE EMGroup in (@EMGroup_List)
    ORDER BY EMGroup, EMType, Component
    ", new Dictionary<string, object>()
                {
                    { "@EMGroup_List", emGroups },
                });

                foreach (var item in viewpointTypes)
                {
                    yield return item;
                }
            }
        }
    }
}
