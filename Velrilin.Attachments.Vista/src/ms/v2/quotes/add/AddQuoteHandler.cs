/*
 * Handles a queued action that adds a quote header through the MSQuote form inside one database
 * transaction. Validation errors become a BusinessError failure. Otherwise the transaction is
 * committed, and the new record is read back by its KeyID and returned with an upsert cache
 * change. Business exceptions and all other exceptions are caught and turned into failed outcomes
 * with different error codes.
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
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessorUtil;

namespace Velrilin.Attachments.Vista.ms.v2.quotes.add
{
    public class AddQuoteHandler : ActionHandlerBase
    {
        private readonly MsQuotesDataReader _dataReader;

        public AddQuoteHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _dataReader = new MsQuotesDataReader(systemConfig, logger);
        }

        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Get input data from stored action data
            var inputObject = JObject.Parse(actionInstance.InputJson);

            try
            {
                using (var conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {
                    var form = FormFactory.LoadForm<Form>("MSQuote", tran);

                    var (result, errors) = await QuotesForm.Add(form, inputObject, tran, Logger);

                    // Returning here leaves the transaction uncommitted, so disposing it rolls
                    // back anything the form wrote.
                    if (errors.Any())
                    {
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            Code = "BusinessError",
                            Errors = new object[]{
                            new
                            {
                                Text = "Form validation error",
                                Suggestions = errors,
                                Data = new Dictionary<string, object>()
                            }
                        },
                        });
                    }

                    // The commit comes before the read-back below. If that read or the cache build
                    // throws, the catch reports a failure even though the quote is already saved.
                    tran.Commit();

                    // The KeyID from the form result is used both as the cache key, e.g. keyid/57,
                    // and to load the full quote record that is cached as data.
                    var cacheChanges = DiffyCache.GetCacheChanges(actionInstance, "upsert", $"keyid/{result.Value<int>("KeyID")}", _dataReader.GetQuote(result.Value<int>("KeyID")));

                    return QueuedActionHandlerOutcome.Successful(result, cacheChanges);
                }
            }
            catch (BusinessException ex)
            {
                // The BusinessException message becomes the error text under the BusinessError
                // code, in the same shape as the validation failure above.
                Logger.Error($"Business error: {ex.Message}");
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
            catch (Exception ex)
            {
                // Any other exception is logged with its details and reported under the Unexpected
                // Error code.
                Logger.Error($"Unexpected error: {ex.Message}", ex);
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Code = "Unexpected Error",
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
        }
    }
}
