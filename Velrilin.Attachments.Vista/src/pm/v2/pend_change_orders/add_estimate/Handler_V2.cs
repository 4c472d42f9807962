/*
 * Handles the add-estimate action without the form-based base class. It parses the action's input
 * JSON, opens its own SQL connection and transaction, and adds the row through the V2 estimate
 * form. On success it commits and returns the first inserted row with upsert cache changes keyed
 * by the PCO. On validation failure it rolls back and returns the validation errors. Any exception
 * is logged and turned into a failed outcome, so the method never throws to its caller.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using GnetLogger;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.add_estimate {

    public class Handler_V2 : ActionHandlerBase {
        public Handler_V2(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken) {
            try {
                var inputObject = JObject.Parse(actionInstance.InputJson);

                using (var conn = new SqlConnection(SystemConfig.ConnectionString)) {
                    // The cancellation token is used only here, while opening the connection.
                    await conn.OpenAsync(cancellationToken);

                    using (var transaction = conn.BeginTransaction()) {
                        var form = EstimateFormHandler.CreateForm(transaction);

                        // Returns a success flag, the inserted rows and any validation errors, and
                        // only the first inserted row is used below.
                        var (isSuccess, insertedRow, validationErrors) = form.Add(inputObject, transaction);
                        if (isSuccess) {
                            transaction.Commit();

                            var row = insertedRow.First();
                            // Cache changes are keyed at PCO level (PMCo, Project, PCOType, PCO),
                            // not per estimate line. PMCo is parsed from its string form, so "1"
                            // becomes 1.
                            var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(new _Models.PcoKey {
                                PMCo = int.Parse(row["PMCo"].ToString()),
                                Project = row["Project"].ToString(),
                                PCOType = row["PCOType"].ToString(),
                                PCO = row["PCO"].ToString()
                            }, "upsert");

                            return QueuedActionHandlerOutcome.Successful(insertedRow.First(), cacheChanges);
                        } else {
                            // Rolls back so a rejected add leaves no writes behind.
                            transaction.Rollback();
                            return QueuedActionHandlerOutcome.Failed(validationErrors.ConvertToDefaultActionErrorResponse());
                        }
                    }
                }
            } catch (Exception ex) {
                Logger.Error("An error occurred when handling the action.", ex);
                return QueuedActionHandlerOutcome.Failed(ex.ConvertToActionErrorResponse());
            }
        }
    }
}
