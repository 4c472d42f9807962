/*
 * Processes a queued add-estimate action without the form-based base class. It parses the action's
 * input JSON, opens its own SQL connection and transaction, and adds the record through the form
 * built by EstimateFormHandler. On success it commits and turns the returned record's PMCo,
 * Project, PCOType and PCO into the key for an upsert cache change. On validation failure it rolls
 * back and converts the validation result into the error response.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.add_estimate
{
    public class Handler_V2 : ActionHandlerBase
    {
        public Handler_V2(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }

        /// <summary>
        /// Any exception is logged and returned as a failed outcome rather than thrown, including
        /// malformed input JSON, a connection failure or a PMCo value that does not parse.
        /// </summary>
        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                var inputJObject = JObject.Parse(actionInstance.InputJson);
                using (var conn = new SqlConnection(this.SystemConfig.ConnectionString))
                {
                    await conn.OpenAsync(cancellationToken);
                    using (var sqlTransaction = conn.BeginTransaction())
                    {
                        var form = EstimateFormHandler.CreateForm(sqlTransaction);

                        // Add returns a success flag, the written records and the validation
                        // result together; only the first record is used below, both for the key
                        // and as the outcome's payload.
                        var (success, recordOut, validationResult) = form.Add(inputJObject, sqlTransaction);

                        if (success)
                        {
                            // The commit happens before the cache key is built. The key fields are
                            // read by name from the first returned record, and PMCo is parsed from
                            // its text, so a value of "12" becomes 12.
                            sqlTransaction.Commit();
                            var record = recordOut.First();
                            var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(new PcoKey()
                            {
                                PMCo = int.Parse(record["PMCo"].ToString()),
                                Project = record["Project"].ToString(),
                                PCOType = record["PCOType"].ToString(),
                                PCO = record["PCO"].ToString()
                            }, "upsert");

                            return QueuedActionHandlerOutcome.Successful(recordOut.First(), cacheChanges);
                        }
                        else
                        {
                            // Rolling back discards anything Add wrote before validation failed,
                            // and the validation result is converted into the default error
                            // response.
                            sqlTransaction.Rollback();
                            return QueuedActionHandlerOutcome.Failed(validationResult.ConvertToDefaultActionErrorResponse());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("An error occurred when handling the action.", e);
                return QueuedActionHandlerOutcome.Failed(e.ConvertToActionErrorResponse());
            }
        }
    }
}
