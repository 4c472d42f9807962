/*
 * Puts an AP invoice transaction on hold within one SQL transaction. It rejects the company's
 * retainage hold code, can stamp the code on the APTH header, then adds an APHD hold row for every
 * APTD detail line of the transaction. After the writes it reads the resulting holds back through
 * InvoiceHoldsDataReader, turns them into cache upserts, and only then commits. Any early return
 * or exception leaves the transaction uncommitted, and disposing it rolls back every write.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_holds.hold_invoice
{
    public class InvoiceHoldsHoldInvoiceHandler : Velrilin.Attachments.Vista.ActionProcessor.ActionHandlerBase
    {
        public InvoiceHoldsHoldInvoiceHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Fields are read by key from the raw JSON each time they are needed rather than bound
            // to a typed input.
            JObject inputObj = JObject.Parse(actionInstance.InputJson);

            using (SqlConnection conn = GetOpenConnection())
            using (SqlTransaction transaction = conn.BeginTransaction())
            {
                try
                {

                    // A null RetHoldCode is coalesced to an empty string before the comparison,
                    // and a match fails the action before any write is made.
                    if ((transaction.Connection.QuerySingleOrDefault<string>("select RetHoldCode from APCO (nolock) where APCo = @APCo", new { APCo = inputObj.Value<int>("APCo") }, transaction) ?? string.Empty) == inputObj.Value<string>("HoldCode"))
                    {
                        return QueuedActionHandlerOutcome.Failed(new { error = "Bad Request", errors = new object[] { new { message = "Provided HoldCode is a Retainage Type Hold Code and can not be held with this action", fields = new string[] { "HoldCode" }, details = new { } } } });
                    }

                    // This optional header step sets APTH.HoldCode for the transaction before the
                    // detail holds are added.
                    if (inputObj.Value<bool>("__AddHoldCodeToInvoice"))
                    {
                        // Update APTH directly
                        int updated = transaction.Connection.Execute(@"update APTH
                          set HoldCode = @HoldCode
                          where APCo     = @APCo     and
                                Mth      = @Mth      and
                                APTrans  = @APTrans", new { APCo = inputObj.Value<int>("APCo"), Mth = inputObj.Value<string>("Mth"), APTrans = inputObj.Value<int>("APTrans"), HoldCode = inputObj.Value<string>("HoldCode") }, transaction);
                        // Zero matched headers only logs a warning and continues to the APHD
                        // insert. More than one matched header undoes the transaction and returns
                        // a business error.
                        if (updated == 0)
                        {
                            Logger.Warn("No record found on APTH to be updated");
                        }
                        else if (updated > 1)
                        {
                            Logger.Error("More than 1 record found on APTH for given APCo, Mth, APTrans, HoldCode");
                            transaction.Rollback();
                            return QueuedActionHandlerOutcome.Failed(new { error = "Business Error", errors = new object[] { new { message = "More than one record found on APTL. Nothing will be saved.", fields = new string[] { "__AddHoldCodeToInvoice", "APCo", "APCo", "Mth", "APTrans", "HoldCode" }, details = new { } } } });
                        }
                    }

                    // Insert into APHD
                    transaction.Connection.Execute(@"INSERT INTO APHD (APCo, Mth, APTrans, APLine, APSeq, HoldCode)
                      (
                       SELECT APCo, Mth, APTrans, APLine, APSeq, @HoldCode
                       FROM APTD d
                       WHERE
                          d.APCo        = @APCo
                          AND d.Mth     = @Mth
                          AND d.APTrans = @APTrans
                          AND @HoldCode != ISNULL((select RetHoldCode from APCO where APCo = @APCo), ''))", new { APCo = inputObj.Value<int>("APCo"), Mth = inputObj.Value<string>("Mth"), APTrans = inputObj.Value<int>("APTrans"), HoldCode = inputObj.Value<string>("HoldCode") }, transaction);

                    // The APHD insert above copies APLine and APSeq from each APTD row, so a
                    // transaction with three detail lines gets three hold rows. Its subquery
                    // repeats the retainage guard in SQL, and its row count is not examined, so
                    // inserting zero rows still ends in success. The read-back happens here, after
                    // the writes but before Commit.
                    var cacheChanges = GetCacheChanges(inputObj.Value<int>("APCo"), inputObj.Value<string>("Mth"), inputObj.Value<int>("APTrans"), inputObj.Value<string>("HoldCode"));

                    transaction.Commit();

                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        APHDAdded = true
                    }, cacheChanges);
                }
                catch (Exception ex)
                {
                    // Exceptions, including any thrown by Commit, become a Failed outcome through
                    // ConvertToActionErrorResponse. The uncommitted transaction is rolled back
                    // when the using block disposes it.
                    return QueuedActionHandlerOutcome.Failed(ex.ConvertToActionErrorResponse());
                }
            }
        }

        /// <summary>
        /// Builds upsert entries under ap/2/data/invoice_holds. ToList forces the lazy reader here,
        /// so its query runs on the reader's own connection before the caller commits.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetCacheChanges(int apCo, string mth, int apTrans, string holdCode)
        {
            InvoiceHoldsDataReader dr = new InvoiceHoldsDataReader(this.SystemConfig, this.Logger);
            var invoiceHoldsData = dr.GetViewpointObjects(apCo, mth, apTrans, holdCode);

            var cacheChanges = new Dictionary<string, List<CacheChange>>
            {
                {
                    "ap/2/data/invoice_holds", invoiceHoldsData.Select(o =>
                    {
                        int olocapCo = o.Value<int>("APCo");
                        // Mth is reparsed and rewritten in the sortable "s" format, then
                        // URL-encoded like HoldCode, so colons or slashes cannot break the
                        // slash-separated key. Example: APCo 1, APTrans 5, APLine 1, APSeq 2 gives
                        // natural/1/{encoded month}/5/1/2/{encoded code}.
                        string olocdate = DateTime.Parse(o.Value<string>("Mth")).ToString("s");
                        int olocapTrans = o.Value<int>("APTrans");
                        int olocapLine = o.Value<int>("APLine");
                        int olocapSeq = o.Value<int>("APSeq");
                        string olocholdCode = o.Value<string>("HoldCode");
                        return new CacheChange
                        {
                            Key = $"natural/{olocapCo}/{HttpUtility.UrlEncode(olocdate)}/{olocapTrans}/{olocapLine}/{olocapSeq}/{HttpUtility.UrlEncode(olocholdCode)}",
                            Operation = "upsert",
                            Data = o
                        };
                    }).ToList()
                }
            };

            return cacheChanges;
        }
    }
}
