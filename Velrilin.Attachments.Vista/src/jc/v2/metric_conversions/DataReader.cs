/*
 * Yields every row of the JCMC table as a JObject, ordered by UM and then MUM, with trailing
 * spaces trimmed from both of those values. The query has no company filter. It runs on one
 * connection from the base class, and rows are yielded while that connection remains open.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.metric_conversions {
    public class DataReader : DataReaderBase {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) {
        }

        /// <summary>
        /// As an iterator, this method opens the connection only once enumeration begins.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed) {
            // (separating this as it's not used and isn't otherwise indicative of what this query does)
            // ReSharper disable once UnusedVariable
            var executeRequestValues = companyConfigSquashed.Companies
                .Select((a) => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

            using (var conn = GetOpenConnection()) {
                // Each property operation receives a column's JProperty. A null value passes
                // through unchanged, and any other value is replaced by a new property with the
                // same name and the value right-trimmed of spaces, so "EA  " becomes "EA".
                var metricConversions = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM JCMC WITH (NOLOCK) 
                        ORDER BY UM, MUM",
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                        {
                            {"UM", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))},
                            {"MUM", property => property.Value.Value<string>() == null ? property : new JProperty(property.Name, property.Value.Value<string>().TrimEnd(' '))}
                        });

                // Yielding inside the using block keeps the connection open while the caller reads
                // the rows.
                foreach (var job in metricConversions) {
                    yield return job;
                }
            }
        }
    }
}
