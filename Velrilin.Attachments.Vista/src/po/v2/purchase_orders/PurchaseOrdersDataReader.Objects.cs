/*
 * Reads purchase orders in three queries (headers, their items, and the items' lines), each
 * filtered by its own where clause built from the caller's clause and parameters. It then nests
 * the lines under the items and the items under the headers by matching key columns. Rows are
 * produced lazily, and the connection stays open until enumeration ends.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.po.v2.purchase_orders
{
    public partial class PurchaseOrdersDataReader
    {
        /// <summary>
        /// These columns tie a child row to its parent; JToken.DeepEquals compares each one, so
        /// header { POCo: 1, PO: "100" } takes item { POCo: 1, PO: "100", POItem: 3 }. After the
        /// join they are removed from the child, since the parent already holds them.
        /// </summary>
        private static readonly string[] HeaderKey = { "POCo", "PO" };
        private static readonly string[] ItemKey = { "POCo", "PO", "POItem" };

        /// <summary>
        /// Reads the purchase orders (POHD) that the where clause selects, each with its items
        /// (POIT) under "LineItems" and each item with its lines (POItemLine) under "ItemLines".
        /// The three reads are capped at the highest KeyIDs found first, so rows added meanwhile
        /// do not show up as children of nothing.
        /// </summary>
        private IEnumerable<JObject> GetViewpointObjects(string whereClause, Dictionary<string, object> parameters)
        {
            using (var conn = GetOpenConnection())
            {
                // One clause comes back for each of the three queries, because each query selects
                // from a different table.
                var (whereClauseHeader, whereClauseItem, whereClauseItemLine) = AppendMaxKeyIdStatementsToWhereClause(whereClause, parameters, conn);

                // Each query gets its own copy of the parameters, so no two queries share one
                // dictionary.
                var headers = conn.QueryForJObjectWithCustomFields($@"
                    SELECT header.*
                    FROM POHD header WITH (NOLOCK)
                    {whereClauseHeader}
                    ORDER BY header.POCo, header.PO", new Dictionary<string, object>(parameters));
                var items = conn.QueryForJObjectWithCustomFields($@"
                    SELECT item.*
                    FROM POHD header WITH (NOLOCK)
                    INNER JOIN POIT item WITH (NOLOCK) ON header.POCo = item.POCo AND header.PO = item.PO
                    {whereClauseItem}
                    ORDER BY item.POCo, item.PO, item.POItem", new Dictionary<string, object>(parameters));
                var lines = conn.QueryForJObjectWithCustomFields($@"
                    SELECT line.*
                    FROM POHD header WITH (NOLOCK)
                    INNER JOIN POIT item WITH (NOLOCK) ON header.POCo = item.POCo AND header.PO = item.PO
                    INNER JOIN POItemLine line WITH (NOLOCK) ON item.POCo = line.POCo AND item.PO = line.PO AND item.POItem = line.POItem
                    {whereClauseItemLine}
                    ORDER BY line.POCo, line.PO, line.POItem, line.POItemLine", new Dictionary<string, object>(parameters));

                // Lines are joined to items first, so the items that then go under each header
                // already carry ItemLines.
                var itemsWithLines = JoinParentAndChildren(items, new ChildForJoin
                {
                    Child = lines,
                    ParentPropertyNameToCreate = "ItemLines",
                    Match = (p, c) => ItemKey.All(k => JToken.DeepEquals(p[k], c[k])),
                    ChildPropertiesToRemove = ItemKey.ToList()
                });

                foreach (var purchaseOrder in JoinParentAndChildren(headers, new ChildForJoin
                {
                    Child = itemsWithLines,
                    ParentPropertyNameToCreate = "LineItems",
                    Match = (p, c) => HeaderKey.All(k => JToken.DeepEquals(p[k], c[k])),
                    ChildPropertiesToRemove = HeaderKey.ToList()
                }))
                {
                    // This yield sits inside the using block, so no query runs before the first
                    // MoveNext. The connection is disposed only when the caller finishes or
                    // disposes the enumerator.
                    yield return purchaseOrder;
                }
            }
        }
    }
}
