/*
 * Handles a queued action that changes an existing additional direct deposit record named by the
 * input's __key. The key resolves to a PRDD KeyID, either supplied directly or looked up by
 * company, employee and sequence. The PRDirDep form loads that record and applies the input
 * fields, then any custom fields. It then validates and saves. Company and employee for the cache
 * changes come from the saved row before the commit. Not-found results, validation failures and
 * exceptions all return failed outcomes without committing.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.pr.v2.employees._Models;
using Velrilin.Core.InterfaceSystem;
using ActionInstance = Velrilin.Core.InterfaceSystem.ActionInstance;

namespace Velrilin.Attachments.Vista.pr.v2.employees.chg_adtnl_direct_dep
{
    public class ChangeAdtnlDirectDepHandler : PrEmployeeActionHandlerBase
    {

        public ChangeAdtnlDirectDepHandler(ActionProcessorConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(
            actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                using (var conn = GetOpenConnection())
                using (var transaction = conn.BeginTransaction())
                {
                    var input = JObject.Parse(actionInstance.InputJson);

                    // A missing __key makes this throw, and the catch turns that into an
                    // Unexpected Error.
                    var key = input["__key"].ToObject<AdditionalDirectDepositKey>();

                    // A nonzero KeyID is used as given. With KeyID 0, a key such as PRCo 1,
                    // Employee 100, Seq 2 is looked up in PRDD instead.
                    var keyID = key.KeyID != 0 ? key.KeyID : GetKeyID(key, transaction);

                    // Zero means the lookup found no matching row.
                    if (keyID == 0)
                    {
                        return ActionFailed("No records for provided key found in Vista DB", "__key", "Not Found");
                    }

                    var prdirdepForm = FormFactory.LoadForm<Form>("PRDirDep", transaction, "PRDD");
                    
                    // The existing record is loaded before any input is applied, so the changes
                    // land on that record.
                    prdirdepForm.Load(keyID, transaction);

                    prdirdepForm.SetFormPropertiesAndActivateFromJToken(input, transaction);

                    // Custom fields are applied after the top-level input, and only when
                    // __custom_fields is a JSON object.
                    if (input["__custom_fields"] is JObject customFields)
                    {
                        prdirdepForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                    }
                    prdirdepForm.ValidateAdtnlDirDep(transaction);

                    var (success, output, validationResults) = prdirdepForm.Save(transaction);

                    if (!success)
                    {
                        return QueuedActionHandlerOutcome.Failed(
                            FormExtensions.ConvertToDefaultActionErrorResponse(validationResults));
                    }

                    // First throws on an empty save output, which the catch reports as an
                    // Unexpected Error.
                    var row = output.First();

                    var result = new ChangeRemoveActionSuccessOutput();

                    // Company and employee are read from the saved row, since the input may
                    // identify the record only by KeyID.
                    var cacheChanges = GetCacheChanges(int.Parse(row["PRCo"].ToString()),
                        int.Parse(row["Employee"].ToString()));

                    transaction.Commit();
                    // The success result carries no record data.
                    return QueuedActionHandlerOutcome.Successful(result, cacheChanges);
                }
            }
            catch (Exception e)
            {
                return ActionFailed($"Unexpected Error: {e.Message}", "", "Unexpected Error");
            }
        }
        
        /// <summary>
        /// Dapper binds PRCo, Employee and Seq from the key's properties and runs the query on the
        /// transaction's connection inside that transaction. No row yields null, which maps to 0.
        /// </summary>
        long GetKeyID(AdditionalDirectDepositKey key, SqlTransaction transaction)
        {
            var sql = @"SELECT KeyID FROM PRDD WITH (NOLOCK) WHERE PRCo = @PRCo AND Employee = @Employee AND Seq = @Seq";
            return transaction.Connection.ExecuteScalar<long?>(sql, key, transaction) ?? 0;
        }


    }
}
