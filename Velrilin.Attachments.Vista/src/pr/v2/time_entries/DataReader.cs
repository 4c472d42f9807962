/*
 * Reads payroll time-entry rows from the PRTH table for each configured company and yields them as
 * JSON objects. It takes a start date first from the lookback setting and, if none, from a date
 * string. The overriding GetViewpointObjects picks the date and passes it to the overload. The
 * overload opens one connection and streams results company by company.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.data_reader;


namespace Velrilin.Attachments.Vista.pr.v2.time_entries
{
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        /// <summary>
        /// Optional date text. Anything DateTime.TryParse rejects, including null or blank, turns
        /// off date filtering.
        /// </summary>
        public string? PREndDateFilter { get; set; }
    }
    public class DataReader : DataReaderBase
    {
        private readonly DataReaderConfig _config;

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // A non-null lookback start takes priority, and PREndDateFilter is then not read at
            // all.
            var lookbackStartPeriod = _config.GetLookbackStartPeriod();
            if (lookbackStartPeriod != null)
            {
                return GetViewpointObjects(companyConfigSquashed, lookbackStartPeriod);
            }

            // Parsed with the current culture. For example, "2018-01-01" gives 1 January 2018,
            // while null or "" yields null.
            DateTime? filterDate = DateTime.TryParse(_config.PREndDateFilter, out var filterDateParsed) ? filterDateParsed : (DateTime?)null;

            return GetViewpointObjects(companyConfigSquashed, filterDate);
        }

        protected IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed, DateTime? startDate)
        {
            // Because this method is an iterator, the connection opens on the first MoveNext. It
            // stays open across all companies and is disposed when enumeration ends or the
            // enumerator is disposed.
            using var openConnection = GetOpenConnection();
            // A null start stays null, so the SQL test @PREndDate is NULL passes every row. With
            // 2018-01-01, only rows whose PREndDate is strictly later than that day come back.
            var filterDate = startDate?.ToString("yyyy-MM-dd");
            // Companies are queried one after another, so rows come out grouped by company in the
            // collection's order, each group sorted by the ORDER BY.
            foreach (var prCo in companyConfigSquashed.Companies)
            {
                var items =
                    openConnection.QueryForJObjectWithCustomFields(
                    @"
    SELECT * 
    FROM [PRTH] WITH (NOLOCK) 
    WHERE PRCo = @PRCo AND (@PREndDate is NULL OR PREndDate > @PREndDate) 
    ORDER BY PRCo, PRGroup, PREndDate, Employee, PaySeq, PostSeq;",
                    new Dictionary<string, object>()
                    {
                        { "@PRCo", prCo },
                        { "@PREndDate", filterDate }
                    });

                foreach (var item in items)
                {
                    yield return item;
                }
            }
        }
    }
}
