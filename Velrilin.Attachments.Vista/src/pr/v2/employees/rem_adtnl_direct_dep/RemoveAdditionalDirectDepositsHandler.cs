/*
 * Deletes one additional direct deposit row from PRDD for an employee. The __key section is read
 * as an AdditionalDirectDepositKey: a nonzero KeyID selects the row by KeyID, otherwise PRCo,
 * Employee and Seq are used. The owning employee's PREH KeyID is looked up first, both to confirm
 * the row exists and to compute cache changes. The delete follows, and the transaction commits
 * only when at least one row was removed; exceptions are returned as an UnexpectedError response.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.employees._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pr.v2.employees.rem_adtnl_direct_dep
{
    /// <summary>
    /// Remove-additional-direct-deposit handler built on PrEmployeeActionHandlerBase.
    /// </summary>
    public class RemoveAdditionalDirectDepositsHandler : PrEmployeeActionHandlerBase
    {
        public RemoveAdditionalDirectDepositsHandler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
          : base(actionProcessorServiceConfig, systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                //1. Parse JSON representation of the additional direct deposit to be removed
                var inputModelRoot = JObject.Parse(actionInstance.InputJson);
                var keyModel = inputModelRoot?.SelectToken("__key");

                using (var connection = GetOpenConnection())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        bool isDepositRemoved = false;

                        // Key is null only when __key is missing or JSON null; fields absent from
                        // it default to 0.
                        AdditionalDirectDepositKey key = keyModel?.ToObject<AdditionalDirectDepositKey>();

                        if (key == null)
                        {
                            return ActionFailed("Could not parse JSON Input.", "__key", "Bad Request");
                        }

                        //2. Check to see if the additional DD exists and get employee key (used to find changes in cache)
                        long? keyID = GetEmployeeKeyId(key, transaction);
                        // No value means no PRDD row joined to an employee matched the key.
                        if (!keyID.HasValue)
                        {
                            return ActionFailed("No records for provided key found in Vista DB", "KeyID", "Not Found");
                        }

                        //3a. Delete the additional DD for this employee
                        if (key.KeyID != 0)
                        {
                            // A nonzero KeyID wins; for example KeyID 0 with PRCo 1, Employee 25,
                            // Seq 2 falls through to the natural-key delete.
                            isDepositRemoved = DeleteAddtnlDDByKeyId(key.KeyID, transaction);
                        }
                        else
                        {
                            isDepositRemoved = DeleteAddtnlDDByNaturalKey(key, transaction);
                        }
                        //3b. If nothing was deleted, return an error
                        if (!isDepositRemoved)
                        {
                            // Zero affected rows fails the action, and the uncommitted transaction
                            // is rolled back on dispose.
                            return ActionFailed("No affected rows were returned from the delete action." +
                                "The Viewpoint user may not have permissions to remove records from Viewpoint.", "", "Bad Request");
                        }

                        //4. Return cached entities
                        var cacheChanges = GetCacheChanges(keyID.Value);
                        // Cache changes are gathered inside the transaction, before the commit.
                        transaction.Commit();

                        // Success carries no record fields; the cache changes identify the
                        // affected employee.
                        var output = new ChangeRemoveActionSuccessOutput();

                        return QueuedActionHandlerOutcome.Successful(output, cacheChanges);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is wrapped with the UnexpectedError code.
                var actioneResponse = new ActionErrorResponse(ex, ActionErrorResponseCode.UnexpectedError);

                return QueuedActionHandlerOutcome.Failed(
                    actioneResponse
                );
            }
        }

        /// <summary>
        /// Returns the KeyID of the employee owning the targeted PRDD row, reading without locks
        /// and taking at most one row; ExecuteScalar gives null when nothing matches.
        /// </summary>
        private long? GetEmployeeKeyId(AdditionalDirectDepositKey key, IDbTransaction transaction)
        {
            string query = @"SELECT TOP 1 PREH.KeyID
                FROM PREH WITH (NOLOCK)
                JOIN PRDD WITH (NOLOCK) ON
                    PREH.PRCo = PRDD.PRCo AND
                    PREH.Employee = PRDD.Employee
                WHERE /*where*/";
            // Uses the same nonzero-KeyID rule as the delete, so the lookup and the delete target
            // the same row.
            query = (key.KeyID != 0) ? 
                query.Replace("/*where*/", "PRDD.KeyID = @KeyID") : query.Replace("/*where*/", "PRDD.PRCo = @PRCo AND PRDD.Employee = @Employee AND PRDD.Seq = @Seq");

            return transaction.Connection.ExecuteScalar<long?>(query, key, transaction);
        }

        private bool DeleteAddtnlDDByKeyId(long keyID, IDbTransaction transaction)
        {
            string deleteSQL = "DELETE FROM PRDD WHERE KeyID = @keyID";

            // True when at least one row was deleted.
            return transaction.Connection.Execute(deleteSQL, new { keyID = keyID }, transaction: transaction) > 0;
        }

        private bool DeleteAddtnlDDByNaturalKey(AdditionalDirectDepositKey naturalKey, IDbTransaction transaction)
        {
            // Lowercase parameter names match the anonymous object's members below.
            string deleteSQL = "DELETE FROM PRDD WHERE PRCo=@prco AND Employee=@employee AND Seq=@seq";
            return transaction.Connection.Execute(deleteSQL, new { prco = naturalKey.PRCo, employee = naturalKey.Employee, 
                seq = naturalKey.Seq }, transaction: transaction) > 0;
        }
    }
}
