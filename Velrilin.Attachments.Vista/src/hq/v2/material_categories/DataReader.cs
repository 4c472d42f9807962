/*
 * Streams HQMC rows, limited to the company's material groups and ordered by MatlGroup and
 * Category, as JSON objects. The groups from the squashed company config are bound as a list
 * parameter for the IN clause. One connection stays open for the whole enumeration.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.hq.v2.material_categories
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        protected override System.Collections.Generic.IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each configured group is wrapped as an InClauseValue for the IN list. For
                // example, with groups 1 and 2 only HQMC rows whose MatlGroup is 1 or 2 are read.
                var materialGroups = companyConfigSquashed
                    .MaterialGroups
                    .Select(a => new DbConnectionExtensions.InClauseValue { Value = a })
                    .ToList();

                // The group list binds to @MatlGroup_List. GLAcct is the only column given a
                // property operation, and the other columns come back as the helper returns them.
                foreach (var p in conn.QueryForJObjectWithCustomFields(@"
                    SELECT * 
                    FROM HQMC WITH (NOLOCK)
                    WHERE MatlGroup in (@MatlGroup_List)
                    ORDER BY MatlGroup, Category", new Dictionary<string, object>
                    {
                        { "@MatlGroup_List",  materialGroups }
                    }
                , propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                {
                    { "GLAcct", DbConnectionExtensions.TrimRightIfString }
                }))
                {
                    yield return p;
                }
            }
        }
    }
}
