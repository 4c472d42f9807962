/*
 * Streams purchase order item rows from POIT as JSON objects, one company and one connection at a
 * time. The company and order-date filters apply to the parent POHD row through an inner join, so
 * items without a matching header are skipped and the cutoff matches the header reader's. The
 * cutoff is chosen the same way: a lookback start period first, otherwise a parseable
 * OrderDateFilter, otherwise no date clause. Listed text columns are trimmed of trailing spaces,
 * and rows are yielded lazily in company, PO and item order.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.po.v2.po_lines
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

                    var period = _config.GetLookbackStartPeriod();
                    // When both a lookback period and OrderDateFilter are set, the filter text is
                    // ignored.
                    if (period != null)
                    {
                        var dataReaderPeriod = _config.GetLookbackStartPeriod();
                        orderDate = dataReaderPeriod == null ? null : dataReaderPeriod.Value.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        // Missing or unparseable filter text leaves orderDate null, so every item
                        // for the company is read.
                        if (DateTime.TryParse(_config.OrderDateFilter, out DateTime result))
                        {
                            orderDate = result.ToString("yyyy-MM-dd");
                        }
                    }

                    // SELECT POIT.* keeps header columns out of the selection; the join serves
                    // only the company and date filter.
                    var objects = conn.QueryForJObjectWithCustomFields(
                        @"SELECT POIT.*
                        FROM POIT WITH (NOLOCK)
                        INNER JOIN POHD WITH (NOLOCK)
                            ON POHD.POCo = POIT.POCo AND POHD.PO = POIT.PO
                        WHERE POHD.POCo = @POCo " + (orderDate == null ? string.Empty : @" AND OrderDate >= @OrderDate ") + @" ORDER BY POIT.POCo, POIT.PO, POIT.POItem",
                      new Dictionary<string, object>
                      {
                          { "@POCo", c },
                          {"@OrderDate", orderDate }
                      },
                      propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                      {
                          { "PO", p => p.TrimTrailingWhiteSpace() },
                          { "Material", p => p.TrimTrailingWhiteSpace() },
                          { "VendMatId", p => p.TrimTrailingWhiteSpace() },
                          { "UM", p => p.TrimTrailingWhiteSpace() },
                          { "Loc", p => p.TrimTrailingWhiteSpace() },
                          { "Job", p => p.TrimTrailingWhiteSpace() },
                          { "Phase", p => p.TrimTrailingWhiteSpace() },
                          { "Equip", p => p.TrimTrailingWhiteSpace() },
                          { "CompType", p => p.TrimTrailingWhiteSpace() },
                          { "Component", p => p.TrimTrailingWhiteSpace() },
                          { "CostCode", p => p.TrimTrailingWhiteSpace() },
                          { "WO", p => p.TrimTrailingWhiteSpace() },
                          { "TaxCode", p => p.TrimTrailingWhiteSpace() },
                          { "RequisitionNum", p => p.TrimTrailingWhiteSpace() },
                          { "SMPhase", p => p.TrimTrailingWhiteSpace() },
                          { "GLAcct", p => p.TrimTrailingWhiteSpace() },
                      });

                    // The connection opened for this company is held until its rows are consumed
                    // or enumeration stops.
                    foreach (JObject o in objects)
                    {
                        yield return o;
                    }
                }
            }
        }
    }
}
