/*
 * Reads pending purchase order line items as JObjects from POPendingPurchaseOrderItem, either for
 * every company in a squashed company config or for an explicit set of KeyIDs. Both methods are
 * lazy iterators, so no query runs until the caller starts enumerating.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System.Linq;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.pending_po_lines
{
    public class DataReader : DataReaderBase
    {
        private const string QUERY = @"SELECT * 
                FROM 
	                POPendingPurchaseOrderItem with (NOLOCK)
                WHERE 
	                POCo in (@POCoList)
                ORDER BY POCo, PO, POItem";

        private const string QUERY_BY_KEYS = @"SELECT * 
                FROM 
                    POPendingPurchaseOrderItem with (NOLOCK)
                WHERE 
                    KeyID in (@KeyIDList)
                ORDER BY PO, POItem";

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger)
            : base(systemConfig, logger) { }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            var parameters = new Dictionary<string, object>()
            {
                { "@POCoList", companies}
            };

            
            // Because this is an iterator, the connection opens on the first MoveNext and is
            // disposed when enumeration finishes or the enumerator is disposed, so callers must
            // fully enumerate or dispose it.
            using var conn = GetOpenConnection();
            foreach (var item in conn.QueryForJObjectWithCustomFields(QUERY, parameters))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Uses the caller's connection and never opens or disposes it, so the caller owns its
        /// lifetime; the rows come back ordered only by PO and item, not by company.
        /// </summary>
        public IEnumerable<JObject> GetRecordsFromKeyIDs(int[] keyIDs, System.Data.IDbConnection conn)
        {
            var companies = keyIDs.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            var parameters = new Dictionary<string, object>()
            {
                { "@KeyIDList", companies}
            };

            foreach (var item in conn.QueryForJObjectWithCustomFields(QUERY_BY_KEYS, parameters))
            {
                yield return item;
            }
        }
    }
}
