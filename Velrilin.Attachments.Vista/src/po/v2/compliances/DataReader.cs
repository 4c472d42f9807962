/*
 * Reads PO compliance rows, POCT joined to the POHD header, as JObjects. It reads either every
 * configured company with an optional order-date cutoff or a single row by KeyID. Both paths go
 * through RunQuery, which trims trailing whitespace from CompCode and yields rows lazily, so the
 * connection stays open until the caller finishes enumerating.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.shared.data_reader;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.po.v2.compliances
{
    /// <summary>
    /// Adds a fixed order-date filter string, used only when the inherited lookback period is not
    /// set.
    /// </summary>
    public class DataReaderConfig : DataReaderLookbackPeriodConfig
    {
        public string OrderDateFilter { get; set; }
    }

    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// May be null; only the all-companies read dereferences it.
        /// </summary>
        private readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                string orderDateFilter = null;
                // The lookback start takes priority over OrderDateFilter, and an OrderDateFilter
                // that does not parse leaves the cutoff null, so the company's rows are read
                // without a date limit.
                if (_config.GetLookbackStartPeriod() != null)
                {
                    orderDateFilter = _config.GetLookbackStartPeriod()?.ToString("yyyy-MM-dd");
                }
                else
                {
                    if (DateTime.TryParse(_config.OrderDateFilter, out DateTime date))
                    {
                       orderDateFilter = date.ToString("yyyy-MM-dd");
                    }
                }

                // The OrderDate clause is added only when a cutoff exists, though @OrderDate is
                // always supplied, as null when unused; rows come ordered by POCo, PO, CompCode
                // and Seq.
                var compliances = RunQuery(@"SELECT POCT.*
                            FROM POCT WITH (NOLOCK)
                            INNER JOIN POHD (NOLOCK)
                            ON POCT.POCo = POHD.POCo
	                            AND POCT.PO = POHD.PO
                            WHERE POCT.POCo = @POCo " 
                            + (orderDateFilter == null ? string.Empty : " AND OrderDate >= @OrderDate ") 
                            + " ORDER BY POCo, PO, CompCode, Seq"
                , new Dictionary<string, object> { { "@POCo", company }, {"@OrderDate", orderDateFilter} });
                
                foreach (var compliance in compliances)
                {
                    yield return compliance;
                }
            }
        }

        public JObject GetViewpointObject(long keyID)
        {
            // Single throws unless exactly one row matches the KeyID, including when none matches.
            return RunQuery(@"SELECT POCT.*
                            FROM POCT WITH (NOLOCK)
                            INNER JOIN POHD (NOLOCK)
                            ON POCT.POCo = POHD.POCo
	                            AND POCT.PO = POHD.PO
                            WHERE POCT.KeyID = @KeyID"
                , new Dictionary<string, object> { { "@KeyID", keyID } }).Single();
        }

        /// <summary>
        /// Being an iterator, this opens the connection and runs the query only once enumeration
        /// starts, and the using block disposes the connection when enumeration ends or is
        /// abandoned.
        /// </summary>
        private IEnumerable<JObject> RunQuery(string sql, Dictionary<string, object> par)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // CompCode loses trailing spaces, so a stored "INS   " is returned as "INS".
                var ret = conn.QueryForJObjectWithCustomFields(sql, par, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    { "CompCode", JPropertyExtensions.TrimTrailingWhiteSpace }
                });
                foreach (var row in ret)
                {
                    yield return row;
                }
            }
        }
    }
}
