/*
 * Streams PR Entry time batch headers from HQBC for each configured company. The override works
 * out a start date and hands it to the overload. The overload opens one connection and runs the
 * query once per company, yielding rows lazily in Co, Mth, BatchId order within each company.
 * Headers whose PREndDate is not after the start are left out.
 */
using System;
using System.Collections.Generic;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches
{
    public partial class DataReader : BatchDataReaderBase
    {
        private readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(
            systemConfig, logger, new[] {"PR Entry"}
        )
        {
            _config = config;
        }


        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The lookback period takes priority. If it is null and PREndDateFilter does not parse
            // (null, empty or malformed), the start is null and no end-date filter applies.
            var startPeriod = _config.GetLookbackStartPeriod() ??
                              (DateTime.TryParse(_config.PREndDateFilter, out DateTime x)
                                  ? x
                                  : (DateTime?) null);

            return GetViewpointObjects(companyConfigSquashed, startPeriod);
        }

        protected IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed,
            DateTime? startPeriod)
        {
            // Because this method is an iterator, the connection opens only once enumeration
            // starts, not when the method is called.
            var conn = GetOpenConnection();
            // Only the date part is sent, as yyyy-MM-dd, so any time of day is dropped. A null
            // start gives a null @PREndDate, which the SQL treats as "no filter".
            var prenddate = startPeriod?.ToString("yyyy-MM-dd");
            foreach (var co in companyConfigSquashed.Companies)
            {
                var objects = conn.QueryForJObjectWithCustomFields(GetSqlStringWhereCoEqualAndPREndDateGreater(),
                    new Dictionary<string, object>
                    {
                        {"@Co", co}, {"@PREndDate", prenddate}
                    });
                foreach (var doc in objects)
                    yield return doc;
            }
        }

        public static string GetSqlStringWhereCoEqualAndPREndDateGreater()
        {
            return @"
    SELECT * 
    FROM HQBC WITH (NOLOCK) 
    WHERE Co = @Co AND Source = 'PR Entry' AND (@PREndDate is NULL OR PREndDate > @PREndDate) 
    ORDER BY Co, Mth, BatchId;";
        }
    }
}
