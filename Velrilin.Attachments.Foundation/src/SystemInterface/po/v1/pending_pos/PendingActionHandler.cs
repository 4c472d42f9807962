/*
 * Queued action that inserts a pending purchase order header and its item detail rows, then reads
 * the saved header back to report it. HandleQueuedActionAsync deserializes the input, runs the
 * inserts through GetQueries, reloads the row with GetNewRecord by company_no, po_no and
 * record_guid, and returns the new row id together with a cache upsert keyed by that id. Any
 * exception along the way is logged and returned as a failed outcome rather than thrown.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.Clients._Models;
using Velrilin.Attachments.Foundation.JsonUtil;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Core.InterfaceSystem;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Velrilin.Attachments.Foundation.ActionProcessorUtil.DiffyCache;
using static Velrilin.Attachments.JsonUtilities.JObjectExtensions;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1.pending_pos {
  public class PendingActionHandler : IQueuedActionHandler {
    protected readonly IFoundationClient _SQLClient;
    protected readonly ILogger _logger;

    /// <summary>
    /// Thirty-two columns, each with a parameter of the same name, filled from the Params object
    /// that GetQueries attaches to the query.
    /// </summary>
    private const string INSERT_HEADER = @"
            INSERT INTO pending_po_sync_header (
                company_no,        po_no,            job_no,           date,
                vendor_no,         amount,           po_description,   po_format,
                md_user,           po_created,       po_submitted,     UserID,
                UserName,          record_status,    row_created_by,   row_created_on,
                row_modified_by,   row_modified_on,  po_no_changed,    company_id,
                job_id,            po_id,            vendor_id,        po_status,
                subcontract_flag,  source_field,     record_guid,      retainage_percent,
                terms_no,          terms_id,         change_order_no,  change_order_id
            )
            VALUES (
                @company_no,       @po_no,           @job_no,          @date,
                @vendor_no,        @amount,          @po_description,  @po_format,
                @md_user,          @po_created,      @po_submitted,    @UserID,
                @UserName,         @record_status,   @row_created_by,  @row_created_on,
                @row_modified_by,  @row_modified_on, @po_no_changed,   @company_id,
                @job_id,           @po_id,           @vendor_id,       @po_status,
                @subcontract_flag, @source_field,    @record_guid,     @retainage_percent,
                @terms_no,         @terms_id,        @change_order_no, @change_order_id
            );
";

    /// <summary>
    /// Thirty-six columns. Each item detail supplies its own company_no, po_no and other keys;
    /// nothing is copied from the header.
    /// </summary>
    private const string INSERT_ITEM_DETAIL = @"
            INSERT INTO pending_po_sync_item_detail (
                company_no,      po_no,            job_no,                date,
                vendor_no,       item_no,          description,           quantity,
                unit_no,         unit_cost,        md_user,               po_created,
                po_submitted,    UserID,           UserName,              record_status,
                row_created_by,  row_created_on,   row_modified_by,       row_modified_on,
                company_id,      item_id,          job_id,                po_id,
                unit_id,         vendor_id,        record_guid,           phase_no,
                cost_code_no,    cost_class_no,    cost_class_id,         cost_code_id,
                phase_id,        change_order_no,  matching_record_guid,  change_order_id
            )
            VALUES (
                @company_no,     @po_no,           @job_no,               @date,
                @vendor_no,      @item_no,         @description,          @quantity,
                @unit_no,        @unit_cost,       @md_user,              @po_created,
                @po_submitted,   @UserID,          @UserName,             @record_status,
                @row_created_by, @row_created_on,  @row_modified_by,      @row_modified_on,
                @company_id,     @item_id,         @job_id,               @po_id,
                @unit_id,        @vendor_id,       @record_guid,          @phase_no,
                @cost_code_no,   @cost_class_no,   @cost_class_id,        @cost_code_id,
                @phase_id,       @change_order_no, @matching_record_guid, @change_order_id
            );
";

    /// <summary>
    /// The NOLOCK hint reads without shared locks, so this query can see rows that are not yet
    /// committed.
    /// </summary>
    private const string SELECT_HEADER = @"
            SELECT
                *
            FROM pending_po_sync_header (NOLOCK)
            WHERE company_no = @company_no AND po_no = @po_no AND record_guid = @record_guid
            ORDER BY company_no, po_no
";

    /// <summary>
    /// Item details are joined to headers on company_no and po_no only. record_guid narrows only
    /// the header side, and both company_no and po_no come out under the header's names so
    /// JoinChildren can match on them.
    /// </summary>
    private const string SELECT_ITEM_DETAIL = @"
            SELECT
                h.company_no,
                h.po_no,
                id.*
            FROM pending_po_sync_item_detail id (NOLOCK)
            INNER JOIN pending_po_sync_header h on h.company_no = id.company_no
                                               AND h.po_no      = id.po_no
            WHERE h.company_no = @company_no AND h.po_no = @po_no AND h.record_guid = @record_guid
            ORDER BY h.company_no, h.po_no
";

    public PendingActionHandler(
    IFoundationClient SQLClient, ILogger logger) {
      _SQLClient = SQLClient;
      _logger = logger;
    }
    public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) {
      try {
        _logger.Info($"Starting handler.");
        // Items come from the ItemDetails list of the deserialized input. If that list is null,
        // GetQueries throws before any insert is sent, and the catch returns Failed.
        PendingPoInput pendingSo = actionInstance.InputJson.Deserialize<PendingPoInput>();
        _logger.Info($"Trying to insert new records.");

        // Queries go in list order: the header first, then one insert per item detail.
        await _SQLClient.PerformActionsAsync(GetQueries(pendingSo));
        _logger.Info($"Fetching new inserted record on DB.");
        // GetNewRecord returns null when no header matches company_no, po_no and record_guid, and the indexer
        // below then throws, which the catch reports as a failure.
        JObject newRecord = await GetNewRecord(pendingSo);
        // A missing row_unique_id becomes 0, giving the cache key "row_unique_id/0". With id 42
        // the key is "row_unique_id/42".
        int row_unique_id = newRecord["row_unique_id"]?.Value<int>() ?? 0;

        _logger.Debug($"New record id: row_unique_id/{row_unique_id}.");

        return QueuedActionHandlerOutcome.Successful(
          data: new PendingPoOutput {
            row_unique_id = newRecord["row_unique_id"]?.Value<int>() ?? 0,
            company_no = newRecord["company_no"]?.Value<int>() ?? 0,
            po_no = newRecord["po_no"]?.Value<string>() ?? string.Empty
          },
          cacheChanges: Upsert(actionInstance,
                    $"row_unique_id/{row_unique_id}",
                    newRecord));
      } catch (System.Exception ex) {
        // Catches every exception type, including failures after the inserts have already run;
        // only the message is logged and returned, with Source set to "exception".
        _logger.Error($"Unexpected error: " + ex.Message);
        return QueuedActionHandlerOutcome.Failed(
            new ActionErrorResponseV1 {
              Code = "Unexpected Error",
              Errors = new List<ActionError>
              {
                new ActionError {
                  Text = ex.Message,
                  Source = new List<string> {"exception"}
                }
              }
            });
      }
    }

    /// <summary>
    /// Builds one header insert plus one item insert per detail; three item details give four
    /// queries. The header query's parameters come from the whole input object, each item query's
    /// from that item.
    /// </summary>
    private List<Query> GetQueries(PendingPoInput pendingSo) {
      List<Query> queryList = new List<Query> {
                new Query { QueryStr = INSERT_HEADER, Params = pendingSo }
            };
      queryList.AddRange(pendingSo.ItemDetails.Select((currPendingPo, i) => {
        return new Query {
          QueryStr = INSERT_ITEM_DETAIL,
          Params = currPendingPo
        };
      }));
      return queryList;
    }

    /// <summary>
    /// Reads back the header and its details for the input's company_no, po_no and record_guid, attaching
    /// details under "__itemDetails". Returns the first header, or null when none is found.
    /// </summary>
    private async Task<JObject> GetNewRecord(PendingPoInput pendingPoInput) {
      // The same input object serves as parameters for both selects, which use its company_no,
      // po_no and record_guid.
      IEnumerable<JObject> rawHeaderResult = (await _SQLClient.GetDataWithTrimmedStringsAsync<PendingPo>(SELECT_HEADER, pendingPoInput))
        .Select(JObject.FromObject);
      IEnumerable<JObject> rItemDetail = (await _SQLClient.GetDataWithTrimmedStringsAsync<ItemDetail>(SELECT_ITEM_DETAIL, pendingPoInput))
      .Select(JObject.FromObject);

      // company_no and po_no are removed from each attached child because the parent header
      // already carries them.
      return rawHeaderResult.JoinChildren(
                        new ChildForJoin {
                          ParentPropertyNameToCreate = "__itemDetails",
                          Child = rItemDetail,
                          ChildPropertiesToRemove = new[] { "company_no", "po_no" },
                          Match = (l, r) => l["company_no"]?.Value<int>() == r["company_no"]?.Value<int>() &&
                                     l["po_no"]?.Value<string>() == r["po_no"]?.Value<string>()
                        })
                        .FirstOrDefault();
    }
  }
}
