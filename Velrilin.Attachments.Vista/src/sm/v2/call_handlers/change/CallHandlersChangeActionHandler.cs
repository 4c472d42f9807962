/*
 * Handles a queued change to an existing call. The call is located from the input's __key, its
 * SMCallHandler form record is loaded, and the input's fields are applied and saved in the
 * caller's transaction. After a successful save the row is read back from SMCall and returned as
 * an upsert into the call handlers cache, with an empty success payload. A key that matches
 * nothing gives NotFound, a failed save returns its validations, and a failed re-read gives an
 * unexpected-error response.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.sm.v2.call_handlers._Models;
using CacheChange = Velrilin.Attachments.Vista.ActionProcessor.CacheChange;

namespace Velrilin.Attachments.Vista.sm.v2.call_handlers.change
{
    public class CallHandlersChangeActionHandler : FormV2BasedActionHandler<ChangeRemoveSuccess>
    {
        public CallHandlersChangeActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMCallHandler", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveSuccess, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var callHandlerKey = GetCallHandlerKey(inputObject["__key"], transaction);
            if (callHandlerKey == null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            // The form loads by the SMCallID found above, not the raw input key, so either key
            // form reaches the same record.
            form.Load(callHandlerKey.SMCallID, transaction);

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            var (isSuccess, results, validations) = form.Save(transaction);

            if (!isSuccess)
            {
                return Failed(validations.ConvertToDefaultActionErrorResponse());
            }

            // The reader's config argument is passed as null; only its single-ID lookup is used
            // here.
            var resultData = new CallHandlersDataReader(SystemConfig, Logger, null);
            var callHandlerInformation = results.First();
            // The saved row is re-read from SMCall by its SMCallID so the cache receives the
            // stored record; null here becomes the unexpected error below.
            var savedCallHandlerObject = resultData.GetCallHandlerFromID(Convert.ToInt32(callHandlerInformation["SMCallID"]));
            if (savedCallHandlerObject == null)
            {
                return Failed(new ActionErrorResponse
                {
                    Code = ActionErrorResponseCode.UnexpectedError,
                    Errors = new List<DetailedError> { new DetailedError { Text = "An error was encountered when handling this action: \nCode: UnexpectedError \nMessage: Call Handler not found after save." } }
                });
            }

            var cacheChanges = new Dictionary<string, List<CacheChange>>
            {
                {
                    "sm/2/data/call_handlers", new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = savedCallHandlerObject,
                            Key = $"id/{callHandlerInformation["SMCallID"]}",
                            Operation = "upsert",
                        }
                    }
                },
            };

            return Success(new ChangeRemoveSuccess(), cacheChanges);
        }

        /// <summary>
        /// Resolves the input key to a call. SMCallID is used when present; otherwise both SMCo and
        /// Call must be present. Returns null when no row matches, and the first row if several
        /// match.
        /// </summary>
        private CallHandlerKey GetCallHandlerKey(JToken inputKey, IDbTransaction transaction)
        {
            if (inputKey["SMCallID"] != null)
            {
                return transaction.Connection.Query<CallHandlerKey>("SELECT SMCallID, SMCo, Call FROM SMCall WITH (NOLOCK) WHERE SMCallID = @SMCallID",
                param: new
                {
                    SMCallID = inputKey["SMCallID"].Value<int>()
                }, transaction: transaction).FirstOrDefault();
            }
            else
            {
                return transaction.Connection.Query<CallHandlerKey>("SELECT SMCallID, SMCo, Call FROM SMCall WITH (NOLOCK) WHERE SMCo = @SMCo AND Call = @Call",
                param: new
                {
                    SMCo = inputKey["SMCo"].Value<int>(),
                    Call = inputKey["Call"].Value<int>()
                }, transaction: transaction).FirstOrDefault();
            }
        }
    }
}
