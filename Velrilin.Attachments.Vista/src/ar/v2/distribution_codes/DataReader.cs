/*
 * Reads ARMC rows filtered by the configured customer groups rather than by company, and streams
 * them to DataReaderBase as JObjects sorted by CustGroup then MiscDistCode.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.distribution_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// Enumeration is deferred: the query and connection are opened only when the caller first
        /// iterates, and closed when iteration ends or is abandoned.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The filter comes from CustomerGroups, not Companies, so a group shared by several
            // companies yields its codes once, not per company.
            var parameters = companyConfigSquashed.CustomerGroups.Select(CustomerGroup => new DbConnectionExtensions.InClauseValue { Value = CustomerGroup }).ToList();

            using (var conn = GetOpenConnection())
            {
                // NOLOCK skips shared locks, so rows may reflect uncommitted changes.
                var jObjects = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM ARMC WITH (NOLOCK) 
                        WHERE CustGroup in (@CustGroup_List)
                        ORDER BY CustGroup, MiscDistCode",
                    new Dictionary<string, object>
                    {
                        { "@CustGroup_List", parameters }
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
