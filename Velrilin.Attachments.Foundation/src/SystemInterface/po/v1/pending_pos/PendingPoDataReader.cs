/*
 * Reads all pending purchase orders for the cache. It loads every header row and every item detail
 * row, then nests each header's matching details under "__itemDetails", where a detail matches
 * when its company_no and po_no equal the header's. Only these two keys are compared, so
 * record_guid plays no part in the matching.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models;
using Velrilin.Attachments.JsonUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Velrilin.Attachments.JsonUtilities.JObjectExtensions;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1.pending_pos {
  public class PendingPoDataReader : FoundationDataReaderBase {
    /// <summary>
    /// Both queries have no WHERE clause and read whole tables under NOLOCK, so uncommitted rows
    /// can appear.
    /// </summary>
    private const string QUERY_PENDING_PO_SYNC_HEADER = "SELECT * FROM [pending_po_sync_header] WITH (NOLOCK)";
    private const string QUERY_PENDING_PO_SYNC_ITEM_DETAIL = "SELECT * FROM [pending_po_sync_item_detail] WITH (NOLOCK)";
    public PendingPoDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger) { }
    public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken) {
      IEnumerable<JObject> pendingPoResults = (await SQLClient.GetDataWithTrimmedStringsAsync<PendingPo>(QUERY_PENDING_PO_SYNC_HEADER))
                .Select(o => JObject.FromObject(o));

      IEnumerable<JObject> pItemDetail = (await SQLClient.GetDataWithTrimmedStringsAsync<ItemDetail>(QUERY_PENDING_PO_SYNC_ITEM_DETAIL))
                .Select(o => JObject.FromObject(o));

      // The match compares company_no as int and po_no as string, then removes both from each
      // child because the header already carries them.
      var result = pendingPoResults
        .JoinChildren(
            new ChildForJoin {
            ParentPropertyNameToCreate = "__itemDetails",
            Child = pItemDetail,
            Match = (l, r) => l["company_no"]?.Value<int>() == r["company_no"]?.Value<int>() &&
                              l["po_no"]?.Value<string>() == r["po_no"]?.Value<string>(),
            ChildPropertiesToRemove = new List<string> { "company_no", "po_no" }
            }
        );

      Logger.Info("Data retrieved successfuly; returning.");
      return result;
    }
  }
}
