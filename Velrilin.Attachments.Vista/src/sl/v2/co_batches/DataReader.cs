/*
 * Yields HQBC batch header rows whose Source is 'SL Change' as JSON objects for the cache writer
 * base class, one company at a time. Rows are ordered by company, month and batch id, with
 * trailing spaces trimmed from InUseBy and CreatedBy.
 */
using System;
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;


namespace Velrilin.Attachments.Vista.sl.v2.co_batches
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company is queried on a fresh connection, so only one is open at a time, and
            // each stays open until that company's rows are consumed.
            foreach (var co in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // The fixed Source filter keeps out batches from other sources; 'SL Change' is
                    // the same source the add, cancel and post handlers use for these batches.
                    var viewpointObjects = conn
                        .QueryForJObjectWithCustomFields(@"SELECT *
                        FROM HQBC WITH (NOLOCK)
                        WHERE Co = @Co
                        AND Source = 'SL Change'
                        ORDER BY Co, Mth, BatchId",
                            new Dictionary<string, object> {
                                {"@Co", co }
                            },
                            null,
                            null,
                            new Dictionary<string, Func<JProperty, JProperty>> {
                                {"InUseBy", JPropertyExtensions.TrimTrailingWhiteSpace },
                                {"CreatedBy", JPropertyExtensions.TrimTrailingWhiteSpace }
                            })
                        ;

                    foreach (var viewpointObject in viewpointObjects)
                    {
                        yield return viewpointObject;
                    }
                }
            }
        }
    }
}
