/*
 * Reads AP invoice hold rows from the database and turns each one into a JObject through
 * SqlRecordMaps.InvoiceHolds. The join to APIM means only holds whose invoice header exists come
 * back. The override streams holds company by company for the base reader. The overload fetches
 * the holds for one natural key, and the hold-invoice handler uses it to build cache upserts. Both
 * methods are lazy iterators, so no connection opens until a caller starts enumerating.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_holds
{
    public class InvoiceHoldsDataReader : Velrilin.Attachments.Vista.CacheWriter.DataReaderBase
    {
        public InvoiceHoldsDataReader(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger)
          : base(systemConfig, logger)
        {
        }

        protected override System.Collections.Generic.IEnumerable<Newtonsoft.Json.Linq.JObject> GetViewpointObjects(Velrilin.Attachments.Vista.CacheWriter.CompanyConfigSquashed companyConfigSquashed)
        {
            SqlConnection sqlConnection;
            // Each company in the squashed config gets its own connection, opened and disposed in
            // turn. A connection opens only when enumeration reaches that company and is disposed
            // once its rows are all yielded or the caller stops early.
            foreach (var APCo in companyConfigSquashed.Companies)
            using (sqlConnection = GetOpenConnection())
            {
                // Dapper splits each row at the column named by splitOn: columns before it fill
                // InvoiceHolds_Schema and the rest fill APCo_Schema, and both go to MapRecord.
                // Query buffers by default, so a company's rows are fully loaded before the first
                // yield.
                using (IEnumerator<JObject> iter = sqlConnection.Query<InvoiceHolds_Schema, APCo_Schema, JObject>($@"SELECT {SqlRecordMaps.InvoiceHolds.SelectColumns}
                        FROM ({SqlRecordMaps.InvoiceHolds.FromClause}
                            INNER JOIN APIM (nolock) ON APIM.APCo = APHD.APCo AND APIM.Mth = APHD.Mth AND APIM.APTrans = APHD.APTrans) 
                        WHERE
                          APHD.APCo = @APCo",
                          (hold, APCO) =>
                          {
                              JObject obj = SqlRecordMaps.InvoiceHolds.MapRecord(hold, APCO);

                              return obj;
                          },
                          splitOn: "APCoRC=1",
                          param: new { APCo }
                       ).GetEnumerator())
                {
                    while (iter.MoveNext())
                        yield return iter.Current;
                }
            }
        }

        // Natural Key Lookup
        public IEnumerable<JObject> GetViewpointObjects(int apCo, String mth, int apTrans, string holdCode)
        {
            // The filter covers APCo, Mth, APTrans and HoldCode, which still allows several rows,
            // one per APLine and APSeq that carries the hold.
            SqlConnection sqlConnection;
            using (sqlConnection = GetOpenConnection())
            {
                using (IEnumerator<JObject> iter = sqlConnection.Query<InvoiceHolds_Schema, APCo_Schema, JObject>($@"SELECT {SqlRecordMaps.InvoiceHolds.SelectColumns}
                        FROM ({SqlRecordMaps.InvoiceHolds.FromClause}
                            INNER JOIN APIM (nolock) ON APIM.APCo = APHD.APCo AND APIM.Mth = APHD.Mth AND APIM.APTrans = APHD.APTrans) 
                        WHERE
                          APHD.APCo = @APCo and
                          APHD.Mth = @Mth and
                          APHD.APTrans = @APTrans and
                          APHD.HoldCode = @HoldCode",
                              (hold, APCO) =>
                              {
                                  JObject obj = SqlRecordMaps.InvoiceHolds.MapRecord(hold, APCO);

                                  return obj;
                              },
                              splitOn: "APCoRC=1",
                              param: new { APCo = apCo, Mth = mth, APTrans = apTrans, HoldCode = holdCode }
                    ).GetEnumerator())
                {
                    while (iter.MoveNext())
                        yield return iter.Current;
                }
            }
        }
    }
}
