/*
 * Removes a PO compliance row with a direct DELETE on POCT inside its own transaction, not through
 * a form. The input's __key selects the row by KeyID when it is non-zero, otherwise by POCo, PO,
 * CompCode and Seq. The transaction is committed only when a row was deleted. A miss returns a Not
 * Found failure, and any exception, including a missing key, becomes an unexpected-error outcome.
 */
using System;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.po.v2.compliances._Models;

namespace Velrilin.Attachments.Vista.po.v2.compliances.@remove
{
    public class RemoveCompliancesHandler : ActionHandlerBase
    {
        public RemoveCompliancesHandler(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(Velrilin.Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Parsing happens inside the try, so malformed JSON also comes back as an
                // unexpected error.
                JObject inputObject = JObject.Parse(actionInstance.InputJson);
                var rawComplianceKey = inputObject["__key"];

                using (var conn = new SqlConnection(SystemConfig.ConnectionString))
                {
                    await conn.OpenAsync(cancellationToken);

                    using (var trans = conn.BeginTransaction())
                    {
                        bool complianceDeleted = false;

                        // A missing __key gives null here and reaches the exception below, which
                        // the outer catch turns into a failed outcome.
                        var complianceKey = rawComplianceKey?.ToObject<ComplianceKey>();

                        if (complianceKey == null)
                        {
                            throw new ArgumentException("Could not parse JSON Input.");
                        }

                        if (complianceKey.KeyID != 0)
                        {
                            complianceDeleted = DeleteComplianceByKeyId(complianceKey.KeyID, trans);
                        }
                        else
                        {
                            complianceDeleted = DeleteComplianceByNaturalKey(complianceKey, trans);
                        }

                        // Returning here disposes the transaction without Commit, so it rolls
                        // back.
                        if (!complianceDeleted)
                        {
                            return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
                        }

                        trans.Commit();

                        // Success is always true at this point, since the no-delete case returned
                        // above.
                        return QueuedActionHandlerOutcome.Successful(new Vista.pm.v2.appd_change_orders._Models.ActionSuccess()
                        {
                            Success = complianceDeleted
                        });
                    }
                }
            }
            catch (Exception e)
            {
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponse(
                    e, ActionErrorResponseCode.UnexpectedError));
            }
        }

        private bool DeleteComplianceByKeyId(long keyID, IDbTransaction transaction)
        {
            var sql = @"DELETE FROM POCT WHERE KeyID = @keyID";

            // Execute returns the affected row count, so any count above zero reports a deletion.
            return transaction.Connection.Execute(sql, new
            {
                keyID = keyID
            }, transaction) > 0;
        }


        /// <summary>
        /// All four parts must match, so a key with, say, the wrong Seq deletes nothing and yields
        /// false.
        /// </summary>
        private bool DeleteComplianceByNaturalKey(ComplianceKey naturalKey, IDbTransaction transaction)
        {
            var sql = @"DELETE FROM POCT WHERE POCo=@poco AND PO=@po AND CompCode=@compCode AND Seq=@seq";

            return transaction.Connection.Execute(sql, new
            {
                poco = naturalKey.POCo,
                po = naturalKey.PO,
                compCode = naturalKey.CompCode,
                seq = naturalKey.Seq
            }, transaction) > 0;
        }

    }

}
