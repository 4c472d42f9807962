/*
 * Reads HREH rows as JSON objects, either all rows for the configured companies or the row with a
 * given KeyID. The bulk path is the DataReaderBase override and yields lazily from an open
 * connection. ResourceEmpHistoryService uses GetViewpointObject to fetch one row after a save.
 */
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.hr.v2.resource_emp_history
{
    public class ResourceEmpHistoryDataReader : DataReaderBase
    {
        private const string QUERY = @"SELECT 
                    * 
            FROM 
                HREH WITH (NOLOCK) 
            WHERE 
                HRCo in (@CoList)";

        public ResourceEmpHistoryDataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger) : base(
            systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company is wrapped as an InClauseValue and passed under the @CoList name that
            // the IN clause references.
            var items = companyConfigSquashed.Companies.Select(c => new InClauseValue {Value = c}).ToList();
            using (var conn = this.GetOpenConnection())
            {
                var objs = conn.QueryForJObjectWithCustomFields(QUERY, new Dictionary<string, object>
                {
                    ["@CoList"] = items
                });
                foreach (var o in objs)
                {
                    yield return o;
                }
            }
        }

        public JObject GetViewpointObject(long keyID)
        {
            using (var conn = this.GetOpenConnection())
            {
                var contents = conn.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM HREH WITH (NOLOCK)
                    WHERE KeyID = @KeyID
                    ORDER BY HRCo, HRRef, Seq
                    ", new Dictionary<string, object> {
                    {"@KeyID", keyID}
                });
                // FirstOrDefault returns null when no row matches, which
                // ResourceEmpHistoryService.GetCacheChanges logs and treats as not found.
                return contents.FirstOrDefault();
            }
        }
    }
}
