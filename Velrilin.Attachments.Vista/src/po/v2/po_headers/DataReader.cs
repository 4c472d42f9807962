/*
 * Streams purchase order header rows from POHD as JSON objects, one company at a time, for the
 * DataReaderBase pipeline. For each company it opens its own connection and works out an optional
 * order-date cutoff from DataReaderConfig. It then builds the SQL with the date clause only when a
 * cutoff exists. Rows come back with the listed text columns trimmed of trailing spaces and with
 * AutoCloseYN supplied when it is not selected. They are yielded lazily, so each connection stays
 * open until the caller finishes or abandons that company's rows.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.po.v2.po_headers
{
    public class DataReader : DataReaderBase
    {
        private readonly DataReaderConfig _config;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var c in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    string orderDate = null;

                    // A lookback start period takes precedence: OrderDateFilter is only consulted
                    // when GetLookbackStartPeriod returns null.
                    var period = _config.GetLookbackStartPeriod();
                    if (period != null)
                    {
                        var dataReaderPeriod = _config.GetLookbackStartPeriod();
                        orderDate = dataReaderPeriod == null ? null : dataReaderPeriod.Value.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        // TryParse fails on null, empty or unreadable text, which leaves orderDate
                        // null and drops the date clause instead of failing the read.
                        if (DateTime.TryParse(_config.OrderDateFilter, out DateTime result))
                        {
                            // Only the day is kept, so a filter that carries a time of day still
                            // admits orders placed earlier on that same day.
                            orderDate = result.ToString("yyyy-MM-dd");
                        }
                    }

                    // @OrderDate is always in the parameter dictionary, even as null when its
                    // clause is left out of the text; rows come back ordered by company, then PO.
                    var objects = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                        FROM POHD WITH (NOLOCK)
                        WHERE POCo = @POCo " + (orderDate == null ? string.Empty : @" AND OrderDate >= @OrderDate ") + @" ORDER BY POCo, PO",
                      new Dictionary<string, object> {
                          { "@POCo", c },
                          {"@OrderDate", orderDate }
                      },
                      propertiesToAddIfNotSelected: new List<JProperty>
                      {
                          new JProperty("AutoCloseYN", "N")
                      },
                      propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                      {
                          { "PO", p => p.TrimTrailingWhiteSpace() },
                          {"OrderedBy", p => p.TrimTrailingWhiteSpace() },
                          { "Job", p => p.TrimTrailingWhiteSpace() },
                          { "Loc", p => p.TrimTrailingWhiteSpace() },
                          { "ShipLoc", p => p.TrimTrailingWhiteSpace() },
                          { "Address", p => p.TrimTrailingWhiteSpace() },
                          { "City", p => p.TrimTrailingWhiteSpace() },
                          { "State", p => p.TrimTrailingWhiteSpace() },
                          { "Zip", p => p.TrimTrailingWhiteSpace() },
                          { "ShipIns", p => p.TrimTrailingWhiteSpace() },
                          { "HoldCode", p => p.TrimTrailingWhiteSpace() },
                          { "PayTerms", p => p.TrimTrailingWhiteSpace() },
                          { "CompGroup", p => p.TrimTrailingWhiteSpace() },
                          { "ApprovedBy", p => p.TrimTrailingWhiteSpace() },
                          { "Attention", p => p.TrimTrailingWhiteSpace() },
                          { "Address2", p => p.TrimTrailingWhiteSpace() },
                          {"DocType", p => p.TrimTrailingWhiteSpace() }
                      });

                    // Yielding inside the using keeps the connection open while the caller
                    // consumes rows; it is disposed when this company's rows run out or the
                    // enumerator is disposed early.
                    foreach (JObject o in objects)
                    {
                        yield return o;
                    }
                }
            }
        }
    }
}
