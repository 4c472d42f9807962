/*
 * Releases a non-retainage hold from an AP invoice transaction within one SQL transaction. It
 * refuses the company's retainage hold code, captures the matching APHD rows, can clear the code
 * from the APTH header, deletes those APHD rows and commits. Cache changes are gathered along the
 * way: a delete entry for each captured hold row and, when the header changed, an upsert of the
 * reread invoice. Every failure path returns before Commit, so disposing the transaction also
 * undoes the header update.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ap.v2.invoices;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_holds.release_invoice
{
    public class ReleaseInvoiceHandler : Velrilin.Attachments.Vista.ActionProcessor.ActionHandlerBase
    {
        public ReleaseInvoiceHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            ReleaseInvoiceInput input = JsonConvert.DeserializeObject<ReleaseInvoiceInput>(actionInstance.InputJson);

            using (SqlConnection conn = GetOpenConnection())
            using (SqlTransaction transaction = conn.BeginTransaction())
            {
                // Starts empty, so AddAPHDCacheChanges has a dictionary to add to even when no
                // invoice upsert is produced.
                Dictionary<string, List<CacheChange>> cacheChanges = new Dictionary<string, List<CacheChange>>();
                try
                {
                    // ExecuteScalar yields null when the company has no APCO row or no retainage
                    // code, and the comparison below is plain string equality.
                    string retainageHoldCode = GetRetainageHoldCode(input, transaction);
                    if (retainageHoldCode == input.HoldCode)
                    {
                        return ActionFailed("Provided HoldCode is a Retainage Type Hold Code and can not be released with this action.", "HoldCode", "Bad Request");
                    }

                    // Rows are captured before the delete because their keys, including APLine and
                    // APSeq, are needed afterwards for the cache delete entries.
                    var recordsToDelete = await GetAPHDRecords(input, transaction);

                    if (recordsToDelete.Count() == 0)
                    {
                        return ActionFailed("No AP Hold records matching the provided input.", "APCo;APTrans;HoldCode", "Not Found");
                    }

                    if (input.RemoveHoldCodeFromInvoice)
                    {
                        // Update APTH 
                        if (await UpdateAPTL(input, transaction))
                        {
                            // The invoice upsert is collected only when UpdateAPTL changed a row.
                            // A null from GetAPTLCacheChanges, meaning the invoice was not found,
                            // keeps the existing empty dictionary.
                            cacheChanges = GetAPTLCacheChanges(input) ?? cacheChanges;
                        }
                    }

                    var rowsDeleted = await DeleteFromAPHD(input, transaction);


                    // Deleting zero rows, even though rows were found above, returns failure
                    // without committing, which also rolls back the header update.
                    if (rowsDeleted == 0)
                    {
                        return ActionFailed("Failed to Delete AP Hold records.", "APCo;APTrans;HoldCode", "Bad Request");
                    }
                    AddAPHDCacheChanges(cacheChanges, recordsToDelete);

                }
                catch (Exception ex)
                {
                    return QueuedActionHandlerOutcome.Failed(ex.ConvertToActionErrorResponse());
                }


                // Commit sits outside the try, so an exception it throws is not turned into a
                // Failed outcome by the catch above.
                transaction.Commit();

                return QueuedActionHandlerOutcome.Successful(
                   new ChangeRemoveActionSuccessOutput(),
                   cacheChanges);

            }

        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, but the only key added earlier is
        /// ap/2/data/invoices, so the two never collide. Keys take the same natural/ shape as the
        /// upserts written when a hold is added, so each delete targets the entry for one APLine
        /// and APSeq.
        /// </summary>
        private void AddAPHDCacheChanges(Dictionary<string, List<CacheChange>> cacheChanges, IEnumerable<InvoiceHoldKey> rowsToDelete)
        {
            cacheChanges.Add("ap/2/data/invoice_holds", rowsToDelete.Select(o => new CacheChange
            {
                Key = $"natural/{o.APCo}/{HttpUtility.UrlEncode(o.Mth.ToString("s"))}/{o.APTrans}/{o.APLine}/{o.APSeq}/{HttpUtility.UrlEncode(o.HoldCode)}",
                Operation = "delete"
            }).ToList());
        }

        /// <summary>
        /// The WHERE clause must stay identical to DeleteFromAPHD so the captured keys match the
        /// rows actually deleted. Retainage holds are excluded, and a NULL RetHoldCode excludes
        /// nothing. Parameters bind by name to the ReleaseInvoiceInput properties.
        /// </summary>
        private static async Task<IEnumerable<InvoiceHoldKey>> GetAPHDRecords(ReleaseInvoiceInput input, SqlTransaction transaction)
        {
            string getAPHDQuery = @"SELECT d.APCo,d.Mth,d.APTrans,d.APLine,d.APSeq,d.HoldCode
                    FROM APHD d
                    JOIN APCO c
                        ON c.APCo = d.APCo
                    WHERE
                        d.APCo = @APCo
                        AND d.Mth = @Mth
                        AND d.APTrans = @APTrans
                        AND d.HoldCode = @HoldCode
                        AND (c.RetHoldCode IS NULL OR d.HoldCode <> c.RetHoldCode)";

            return await transaction.Connection.QueryAsync<InvoiceHoldKey>(getAPHDQuery, input, transaction);
        }

        private static async Task<int> DeleteFromAPHD(ReleaseInvoiceInput input, SqlTransaction transaction)
        {
            string deleteFromAPHDQuery = @"DELETE d
                    FROM APHD d
                    JOIN APCO c
                        ON c.APCo = d.APCo
                    WHERE
                        d.APCo = @APCo
                        AND d.Mth = @Mth
                        AND d.APTrans = @APTrans
                        AND d.HoldCode = @HoldCode
                        AND (c.RetHoldCode IS NULL OR d.HoldCode <> c.RetHoldCode)";

            return await transaction.Connection.ExecuteAsync(deleteFromAPHDQuery, input, transaction);
        }

        /// <summary>
        /// Clears APTH.HoldCode only while it still equals the code being released, so a header
        /// carrying another hold code is left alone. Returns true when at least one row changed.
        /// </summary>
        private static async Task<bool> UpdateAPTL(ReleaseInvoiceInput input, SqlTransaction transaction)
        {
            string updateAPTLQuery = @"UPDATE APTH 
                    SET HoldCode = null 
                    WHERE 
                        APCo = @APCo AND
                        Mth = @Mth AND 
                        APTrans = @APTrans AND 
                        HoldCode = @HoldCode";

            return await transaction.Connection.ExecuteAsync(updateAPTLQuery, input, transaction) > 0;
        }

        private static string GetRetainageHoldCode(ReleaseInvoiceInput input, SqlTransaction transaction)
        {
            string retHoldCodeQuery = @"SELECT RetHoldCode 
                    FROM APCO WITH (NOLOCK)
                    WHERE APCo = @APCo";

            return transaction.Connection.ExecuteScalar<string>(retHoldCodeQuery, input, transaction);
        }

        /// <summary>
        /// Logs a warning and returns null when GetInvoice finds no invoice. Otherwise it returns
        /// one upsert under ap/2/data/invoices, keyed by the invoice's KeyID.
        /// </summary>
        private Dictionary<string, List<CacheChange>> GetAPTLCacheChanges(ReleaseInvoiceInput input)
        {
            // Not using cacheupdateaction because we need this within the transaction and this is operating on a different ssn.
            DataReader dr = new DataReader(this.SystemConfig, this.Logger, null, null, null, null);
            JObject apInvoiceOutput = dr.GetInvoice(input.APCo, input.Mth, input.APTrans);
            if (apInvoiceOutput == null)
            {
                this.Logger.Warn($"Could not find invoice record for APCo: {input.APCo} - Mth: {input.Mth} - APTrans: {input.APTrans}");
                return null;
            }
            else
            {
                var cacheChanges = new Dictionary<string, List<CacheChange>>
                {
                    {
                        "ap/2/data/invoices", new List<CacheChange>
                        {
                            new CacheChange()
                            {
                                Data = apInvoiceOutput,
                                Key = $"keyid/{apInvoiceOutput["KeyID"]}",
                                Operation = "upsert"
                            }
                        }
                    }
                };

                return cacheChanges;
            }
        }
    }
}
