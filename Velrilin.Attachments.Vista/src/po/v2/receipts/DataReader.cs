/*
 * Streams PO receipt detail rows from PORD as JSON objects, one company and one connection at a
 * time, restricted by the parent POHD order date. Unlike the header and item readers, it takes the
 * cutoff only from OrderDateFilter, because this config has no lookback period. Rows are trimmed
 * on the PO and receiver columns and yielded lazily.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.po.v2.receipts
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
            // Each company gets its own query, so rows come out grouped by company in config
            // order.
            foreach (var c in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    string orderDate = null;

                    // A missing or unparseable filter leaves orderDate null instead of failing; a
                    // parsed value keeps only its day part.
                    if (DateTime.TryParse(_config.OrderDateFilter, out DateTime result))
                    {
                        orderDate = result.ToString("yyyy-MM-dd");
                    }

                    // The date check lives in SQL: a null @OrderDate disables it, and the
                    // comparison is greater or equal, so orders on the cutoff date itself are
                    // included, as in the header and item readers.
                    var objects = conn.QueryForJObjectWithCustomFields(
                        @"SELECT PORD.*
                        FROM PORD WITH (NOLOCK)
                        INNER JOIN POHD (NOLOCK)
                        ON PORD.POCo = POHD.POCo 
	                        AND PORD.PO = POHD.PO
                        WHERE PORD.POCo = @Co
	                        AND (@OrderDate IS NULL OR POHD.OrderDate >= @OrderDate)
                        ORDER BY POCo, Mth, PO, POTrans, POItem",
                      new Dictionary<string, object> { 
                          { "@Co",c },
                          {"@OrderDate",orderDate }
                      }, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>{
                          {"PO",p=>p.TrimTrailingWhiteSpace() },
                          {"RecvdBy",p=>p.TrimTrailingWhiteSpace() },
                          {"Receiver#",p=>p.TrimTrailingWhiteSpace() }
                      });

                    // The connection opened for this company stays open until its rows are
                    // consumed or enumeration is abandoned.
                    foreach (var o in objects)
                    {
                        yield return o;
                    }
                }
            }
        }
    }
}
