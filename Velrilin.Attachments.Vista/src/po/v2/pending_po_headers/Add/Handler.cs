/*
 * Adds a pending purchase order header and its line items inside one database transaction. The
 * outer HandleQueuedActionAsync parses the action input and owns the connection and transaction.
 * The inner overload saves the header through POHeaderForm, then saves each entry of the optional
 * "__itemDetails" array through PODetailForm against the saved header, collecting the new line
 * KeyIDs. Any failed step returns a Failed outcome at once. On success it returns the PO
 * identifiers together with cache changes built by re-reading the saved header and lines.
 */
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.po.v2.pending_po_lines;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.po.v2.pending_po_headers.Add
{
    public class Handler : ActionHandlerBase
    {
        private string _defaultVendorTaxCode;
        private string _defaultShipLocTaxCode;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// The transaction is committed only when the inner call returns a successful outcome; a
        /// failed outcome leaves it uncommitted, so disposing it rolls the header and lines back.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            using (var conn = GetOpenConnection())
            using (var tran = conn.BeginTransaction())
            {
                var obj = JObject.Parse(actionInstance.InputJson);

                var result = await HandleQueuedActionAsync(obj, tran);
                if (result.Type == QueuedActionHandlerOutcomeType.Successful)
                    tran.Commit();

                return result;
            }
        }

        /// <summary>
        /// Public so that a caller can run the add inside its own transaction. This method never
        /// commits or rolls back; the owner of the transaction decides.
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(JObject inputObject, IDbTransaction transaction)
        {
            try
            {
                var headerForm = POHeaderForm.CreateForm(transaction);
                var detailKeyIDs = new List<int>();
                // A missing or non-numeric POCo throws here, and the general catch below turns
                // that into an "Unexpected Error" outcome.
                var poCo = inputObject["POCo"].Value<int>();
                var details = new JArray();

                // Without "__itemDetails" the array stays empty, so only the header is saved.
                if (inputObject["__itemDetails"] != null)
                    details = JArray.FromObject(inputObject["__itemDetails"]);

                var headerFormResult = headerForm.Add(inputObject, transaction);

                if (!headerFormResult.success)
                {
                    return QueuedActionHandlerOutcome.Failed(headerFormResult.validationResults.ConvertToDefaultActionErrorResponse());
                }
                // SingleOrDefault throws if the form reports more than one saved row; that
                // exception lands in the general catch.
                var savedHeader = headerFormResult.dataObjects.SingleOrDefault();

                if (savedHeader == null)
                {
                    var error = "Header has a true save status but no saved record set.";

                    Logger.Error(error);

                    return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError()
                            {
                                Text = error
                            }
                        }
                    });
                }

                if (details.IsAny())
                {
                    var detailForm = PODetailForm.CreateForm(transaction);

                    foreach (var detail in details)
                    {
                        // Each line gets the whole input object plus the saved header, so it can
                        // be tied to the new PO. Lines saved before a failing line exist only in
                        // the uncommitted transaction.
                        var itemDetailResult = detailForm.Add(inputObject, detail, savedHeader, transaction);

                        if (!itemDetailResult.Success)
                        {
                            return QueuedActionHandlerOutcome.Failed(itemDetailResult.ValidationErrors.ConvertToDefaultActionErrorResponse());
                        }

                        var savedDetail = itemDetailResult.SaveRecordResult.SingleOrDefault();
                        
                        // Collected KeyIDs are later used to re-read the lines for their cache
                        // entries.
                        detailKeyIDs.Add(int.Parse(savedDetail["KeyID"].ToString()));
                    }
                }

                // Example: POCo 1 with saved PO "P100" and KeyID 57 returns { POCo = 1, PO =
                // "P100", KeyID = 57 }.
                var identifiers = new { POCo = poCo, PO = savedHeader["PO"].ToString(), KeyID = int.Parse(savedHeader["KeyID"].ToString()) };
                // Cache data is read on a separate connection. The header query uses NOLOCK, so it
                // can see rows that the still-open transaction has written.
                var json = GetCacheChanges(int.Parse(savedHeader["KeyID"].ToString()), detailKeyIDs.ToArray());

                //Validation passed, return successful outcome
                return QueuedActionHandlerOutcome.Successful(identifiers, json);
            }
            catch (SqlException e)
            {
                // Any message containing "The batch has been aborted." is reported as "Bad
                // Request". Every other SQL error is reported as "Unexpected Error".
                Logger.Error(e.Message, e);

                return QueuedActionHandlerOutcome.Failed(
                    new ActionErrorResponseV1()
                    {
                        Code = e.Message.Contains("The batch has been aborted.") ? "Bad Request" : "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError() {Text = e.Message},
                        }
                    }
                );
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);

                return QueuedActionHandlerOutcome.Failed(
                    new ActionErrorResponseV1()
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError() {Text = e.Message},
                        }
                    }
                );
            }
        }

        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int headerKeyID, int[] detailsKeyIDs)
        {
            using (var conn = GetOpenConnection())
            {
                var dataReader = new DataReader(SystemConfig, Logger);
                var poHeader = dataReader.GetRecordByKeyID(headerKeyID, conn);
                var output = new Dictionary<string, List<CacheChange>>();

                if (poHeader == null)
                {
                    Logger.Warn($"Could not find Pending PO Header record for KeyId: {headerKeyID}");
                }
                else
                {
                    var jObject = poHeader;

                    output.Add("po/2/data/pending_po_headers", new List<CacheChange>
                    {
                        {
                            new CacheChange()
                            {
                                Data = jObject,
                                Key = $"keyid/{headerKeyID}",
                                Operation = "upsert",
                            }
                        }
                    });
                }

                //Get the Details if applicable
                if (detailsKeyIDs.Any())
                {
                    // An empty detailsKeyIDs array skips the line lookup, so header-only adds
                    // produce just the header entry.
                    var poDetailReader =
                        new Velrilin.Attachments.Vista.po.v2.pending_po_lines.DataReader(SystemConfig, Logger);
                    var records = poDetailReader.GetRecordsFromKeyIDs(detailsKeyIDs, conn);

                    // If none of the requested lines come back, the lines path is omitted. If only
                    // some come back, only those are cached.
                    if (!records.Any())
                    {
                        Logger.Warn(
                            $"Could not find Pending PO Details for following KeyIDs: {string.Join(", ", detailsKeyIDs)}");
                    }
                    else
                    {
                        var cc = new List<CacheChange>();

                        foreach (var item in records)
                        {
                            cc.Add(new CacheChange()
                            {
                                Operation = "upsert",
                                Data = item,
                                Key = $"keyid/{item["KeyID"].Value<int>()}"
                            });

                        }

                        output.Add("po/2/data/pending_po_lines", cc);
                    }
                }

                return output;
            }
        }
    }
}
