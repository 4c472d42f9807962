/*
 * Updates an existing job phase record from a queued action's JSON input. The "__key" object is
 * resolved to a row id before any connection is opened, and a missing row fails as "Not Found".
 * The phase form is then loaded for that id inside one transaction, filled first from the
 * top-level input fields and then from "__custom_fields", and saved. The transaction is committed
 * only when the save succeeds, and the saved row's key is returned with cache changes built from
 * it. Any exception is logged and returned as an "Unexpected Error" carrying its message.
 */
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Core.InterfaceSystem;
using GnetLogger;
using Velrilin.Attachments.Vista.jc.v2.job_phases._Models;
using System.Collections.Generic;
using PriviNia.Core.SystemInterface;
using System;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.change {
    public class Handler : JobPhaseActionHandlerBase {

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base (systemConfig, logger, organizationContext) {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) {
            try {
                var inputJPhase = JToken.Parse(actionInstance.InputJson);
                var inputJCustomFields = inputJPhase.SelectToken("__custom_fields");

                // Round-tripping "__key" through serialization maps the JToken onto JobPhaseKey;
                // the id lookup below runs outside the transaction opened later.
                JobPhaseKey inputKey = JsonConvert.DeserializeObject<JobPhaseKey>(JsonConvert.SerializeObject((inputJPhase["__key"])));
                var keyId = GetJobPhaseKeyId(inputKey);

                if (!keyId.HasValue) {
                    return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                }

                using (SqlConnection connection = GetOpenConnection()) {
                    using (SqlTransaction transaction = connection.BeginTransaction()) {
                        Form jphaseForm = GetJobPhaseForm(transaction);

                        jphaseForm.Load(keyId.Value, transaction);

                        jphaseForm.SetFormPropertiesAndActivateFromJToken(inputJPhase, transaction);
                        // Custom fields are applied after the standard fields, on the same loaded
                        // form.
                        jphaseForm.SetFormPropertiesAndActivateFromJToken(inputJCustomFields, transaction);

                        (bool saveSuccessful, IEnumerable<IDictionary<string, object>> savedRecords, var failedValidations) = jphaseForm.Save(transaction);

                        // Returning here leaves the transaction uncommitted, so disposing it rolls
                        // the save back.
                        if (!saveSuccessful) {
                            return QueuedActionHandlerOutcome.Failed(failedValidations.ConvertToActionErrorResponse());
                        }

                        // Single throws unless the save reports exactly one record; that exception
                        // is caught below and reported as an unexpected error.
                        var savedRecord = savedRecords.Single();
                        transaction.Commit();
                        JobPhaseKey output = JsonConvert.DeserializeObject<JobPhaseKey>(JsonConvert.SerializeObject(savedRecord));

                        return QueuedActionHandlerOutcome.Successful(output, GetCacheChanges(output));
                    }
                }
            }
            catch (Exception e) {
                Logger.Error(e.Message, e);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1 {
                    Code = "Unexpected Error",
                    Errors = new System.Collections.Generic.List<ActionError> {
                        new ActionError {
                            Text = e.Message
                        }
                    }
                });
            }
        }
    }
}
