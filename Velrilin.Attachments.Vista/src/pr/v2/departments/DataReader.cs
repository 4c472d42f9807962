/*
 * Reads the department rows (PRDP) of the companies in the squashed config, ordered by company and
 * department, and streams each one as a JObject. There is no join and no default value. The
 * connection stays open until enumeration ends, because the rows are yielded inside the using
 * block.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.departments
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            const string DEPARTMENT_QUERY = @"
    SELECT * 
    FROM PRDP WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List)
    ORDER BY PRCo, PRDept";

            using (var conn = GetOpenConnection())
            {
                // Company numbers become InClauseValue items bound as the single @PRCo_List value.
                var companyNumberList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                var objects = conn.QueryForJObjectWithCustomFields(
                    DEPARTMENT_QUERY,
                    new Dictionary<string, object>
                    {
                        { "@PRCo_List", companyNumberList }
                    });
                // The connection closes only when the caller finishes or disposes the enumeration.
                foreach (var q in objects)
                {
                    yield return q;
                }
            }
        }
    }
}
