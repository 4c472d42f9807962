/*
 * Streams POItemLine rows for each configured company as JSON objects, keeping only lines that
 * have a matching POHD header. It can also limit rows to those whose OrderDate is on or after a
 * cutoff. The cutoff comes from the DataReaderConfig passed at construction: the lookback start
 * period wins, and the parsed OrderDateFilter string is used only when no lookback period is set.
 * The chosen cutoff is formatted as yyyy-MM-dd text and spliced into the query as an extra
 * condition bound to @OrderDate. Each company gets its own connection, opened lazily and held
 * while its rows are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.data_reader;

namespace Velrilin.Attachments.Vista.po.v2.po_distributions
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// The {0} placeholder is filled by string.Format with either nothing or the OrderDate
        /// condition. The inner join drops item lines that have no header with the same POCo and
        /// PO.
        /// </summary>
        const string PoDistributionSql =
            @"SELECT POItemLine.*
                            FROM POItemLine WITH (NOLOCK)
                            INNER JOIN POHD (NOLOCK) 
                            ON POItemLine.POCo = POHD.POCo 
                                AND POItemLine.PO = POHD.PO
                            WHERE POItemLine.POCo = @POCo {0} ORDER BY POItemLine.POCo, POItemLine.PO, POItemLine.POItem, POItemLine.POItemLine";

        private readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = this.GetOpenConnection())
                {
                    DateTime date;
                    // Null means no date filter. It stays null when the lookback period is null
                    // and OrderDateFilter is missing or fails DateTime.TryParse.
                    string orderDateFilter = null;
                    // Here we prioritize the relative formula value first for lookback period, and then fall back to the explicit 
                    // date filter if that's not defined.
                    if (_config.GetLookbackStartPeriod() != null)
                    {
                        // A fixed yyyy-MM-dd text form keeps the parameter value independent of
                        // culture.
                        orderDateFilter = _config.GetLookbackStartPeriod()?.ToString("yyyy-MM-dd");
                    }
                    else if (DateTime.TryParse(_config.OrderDateFilter, out date))
                    {
                        // DateTime.TryParse uses the current culture, so the accepted
                        // OrderDateFilter formats depend on the process's culture settings.
                        orderDateFilter = date.ToString("yyyy-MM-dd");
                    }

                    // Example: with no cutoff, {0} becomes empty and the WHERE clause ends at POCo
                    // = @POCo. With a cutoff, " AND OrderDate >= @OrderDate " is inserted just
                    // before ORDER BY.
                    var poDistributionSqlWhereClause = orderDateFilter == null
                        ? string.Empty
                        : " AND OrderDate >= @OrderDate ";
                    var query = string.Format(PoDistributionSql, poDistributionSqlWhereClause);
                    // @OrderDate is always passed, even as null, but the query only reads it when
                    // the condition was inserted. The overrides route job, phase, location,
                    // equipment, component, cost code, work order, tax code and SMPhase columns
                    // through the trim function.
                    var poItems = conn.QueryForJObjectWithCustomFields(query, new Dictionary<string, dynamic>
                    {
                        {"@POCo", company},
                        {"@OrderDate", orderDateFilter}
                    },
                        null,
                        null,
                        // Overrides for specific fields, by default all char/varchar/nvarchar/text fields
                        // will be trailing whitespace trimmed
                        new Dictionary<string, Func<JProperty, JProperty>>
                        {
                            {"PO", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"Job", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"Phase", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"Equip", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"CompType", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"Component", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"CostCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"WO", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"TaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
                            {"SMPhase", JPropertyExtensions.TrimTrailingWhiteSpace},
                        }
                    );

                    // This company's connection is disposed after its last row is yielded, before
                    // the next company's connection opens.
                    foreach (var po in poItems)
                    {
                        yield return po;
                    }
                }
            }
        }
    }
}
