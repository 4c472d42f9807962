/*
 * Reads GLJR rows for the configured companies as JSON objects, one per row, ordered by company
 * and then by journal.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.gl.v2.journals
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// The object config argument is accepted but not stored.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
                            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company value is wrapped in an InClauseValue so the whole list can be bound to
            // the single @CoList parameter.
            var companyList = companyConfigSquashed.Companies.Select(c => new DbConnectionExtensions.InClauseValue{ Value = c }).ToList();
            // The rows are yielded lazily inside the using block, so the connection stays open
            // until the caller finishes or disposes the enumeration.
            using (var conn = GetOpenConnection())
                foreach (var obj in conn.QueryForJObjectWithCustomFields(@"SELECT *
                        FROM GLJR WITH (NOLOCK) 
                        WHERE GLCo IN (@CoList)
                        ORDER BY GLCo, Jrnl",
                        new Dictionary<string, object>
                        {
                            {"@CoList",companyList }
                        }))
                    yield return obj;

        }
    }
}
