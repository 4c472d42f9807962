/*
 * Reads pending purchase order headers from POPendingPurchaseOrder. GetViewpointObjects streams
 * every header for all configured companies in one query through an IN-list parameter.
 * GetRecordByKeyID fetches a single row on a connection the caller supplies; the add handler uses
 * it to build cache changes. Both queries read with NOLOCK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.pending_po_headers
{
    public class DataReader : DataReaderBase
    {
        private const string QUERY = @"SELECT * 
                FROM 
	                POPendingPurchaseOrder with (NOLOCK)
                WHERE 
	                POCo in (@POCoList)
                ORDER BY POCo, PO";

        private const string QUERY_SINGLE = @"SELECT * 
                FROM 
                    POPendingPurchaseOrder with (NOLOCK)
                WHERE 
                    KeyID = @KeyID";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company number is wrapped in an InClauseValue so the extension treats the list
            // as IN-clause values.
            var param = new Dictionary<string, object>()
            {
                //We have to convert the POCo into an explicit list or it will not pass the Any check later down.
                {
                    "@POCoList", companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue()
                    {
                        Value = a
                    }).ToList()
                },
            };

            using (var conn = GetOpenConnection())
            {
                foreach (var item in conn.QueryForJObjectWithCustomFields(QUERY, param))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The caller owns the connection; this method neither opens nor disposes it.
        /// </summary>
        public JObject GetRecordByKeyID(int keyID, IDbConnection conn)
        {
            var param = new Dictionary<string, object>()
            {
                {
                    "@KeyID", keyID
                }
            };

            // .Result blocks until the async Dapper call finishes. The untyped row becomes a
            // JObject with one property per column, and no matching row returns null.
            var obj = conn.QueryFirstOrDefaultAsync(QUERY_SINGLE, param).Result;

            //Convert the object to JObject return
            return obj == null ? null : JObject.FromObject(obj);
        }
    }
}
