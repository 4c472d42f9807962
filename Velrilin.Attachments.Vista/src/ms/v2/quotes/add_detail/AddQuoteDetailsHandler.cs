/*
 * Handles a queued action that adds a quote detail line through the MSQuoteDetail form in one
 * transaction. Form errors end the action with a failure. Otherwise the saved record's Quote, Seq
 * and KeyID are read before committing, and the output echoes MSCo from the input together with
 * those values. After the commit, GetAddedRecord reloads the parent quote through the detail KeyID
 * so the quote's cache entry can be refreshed. Exceptions of either kind become failed outcomes,
 * and they roll back the work when thrown before the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ms.v2._Form;
using Velrilin.Attachments.Vista.ms.v2.quotes._Models;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.JsonUtilities.ActionModels;

namespace Velrilin.Attachments.Vista.ms.v2.quotes.add_detail
{
    public class AddQuoteDetailsHandler : ActionHandlerBase
    {
        public AddQuoteDetailsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var inputObject = JObject.Parse(actionInstance.InputJson);

            try
            {
                using (var conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {
                    var form = FormFactory.LoadForm<Form>("MSQuoteDetail", tran, "MSCo");
                    var (result, errors) = await QuotesForm.AddQuoteDetail(form, inputObject, tran, Logger);

                    // A null errors value counts as success. Each error string becomes one
                    // ActionError with only its text set.
                    if (errors != null && errors.Any())
                    {
                        var msg = "Quote detail save status was true, but was not found in the saved record set.";
                        Logger.Error(msg);
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1() {Code="Unexpected Error", Errors=errors.Select(err=>new ActionError{Text=err })?.ToList() });
                    }

                    // These reads come before Commit, so a missing or non-numeric Seq throws into
                    // the generic catch, and the uncommitted transaction is rolled back on
                    // disposal.
                    var quoteKey = result["Quote"].ToString();
                    int seq = int.Parse(result["Seq"].ToString());

                    tran.Commit();

                    // POST processing phase
                    var outputObject = new
                    {
                        MSCo = inputObject.Value<int>("MSCo"),
                        Quote = quoteKey,
                        Seq = seq,
                        KeyID = int.Parse(result["KeyID"].ToString())
                    };

                    // The quote record is looked up by the detail KeyID and cached under its own
                    // KeyID; company and quote only feed the warning text when it is not found.
                    var addedRecord = GetAddedRecord(inputObject.Value<int>("MSCo"), quoteKey, outputObject.KeyID);
                    // When the quote cannot be found, the outcome is still successful but carries
                    // null cache changes.
                    var cacheChanges = addedRecord == null ? null : QuotesForm.GetCacheChanges(addedRecord.Value<long>("KeyID"), addedRecord);
                    return QueuedActionHandlerOutcome.Successful(outputObject, cacheChanges);
                }
            }
            catch (BusinessException ex)
            {
                // Both catch paths log only the message and return the same error shape; they
                // differ only in the Code value.
                Logger.Error($"Could not add quote detail: {ex.Message}");
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Code = "BusinessError",
                    Errors = new object[]{
                    new
                    {
                        Text = ex.Message,
                        Suggestions = new List<string>(),
                        Data = new Dictionary<string, object>()
                    }
                },
                });
            }
            catch (Exception eX)
            {
                Logger.Error($"Could not add quote detail: {eX.Message}");
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Code = "Unexpected Error",
                    Errors = new object[]{
                    new
                    {
                        Text = eX.Message,
                        Suggestions = new List<string>(),
                        Data = new Dictionary<string, object>()
                    }
                },
                });
            }
        }

        protected JObject GetAddedRecord(int company, string quote, int keyId)
        {
            // A new reader is built on each call from the handler's system config and logger.
            var dataReader = new MsQuotesDataReader(SystemConfig, Logger);

            var data = dataReader.GetQuoteByDetail(keyId);

            // A missing record is only logged here and yields no cache record, so the already
            // committed detail is still reported as saved.
            if (data == null)
            {
                this.Logger.Warn($"Could not find quote record for Company:{company} and Quote:{quote}");
                return null;
            }

            // JObject.FromObject converts the reader's result so the caller can read its KeyID.
            return JObject.FromObject(data);
        }
    }
}
