/*
 * Updates an existing employee from queued JSON. The __key section is resolved to a PREH KeyID,
 * that record is loaded into the PR employee form, and root and section values are copied onto it
 * and saved in one transaction. Unlike the add path it picks no employee number or sort name,
 * creates no vendor and applies no defaults. The transaction is committed only after a successful
 * save; early returns leave it uncommitted, and exceptions after parsing are logged and returned
 * as failed outcomes.
 */
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Extensions;
using System.Net.Http;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Data.SqlClient;
using Dapper;
using System.Data;

namespace Velrilin.Attachments.Vista.pr.v2.employees.change
{
    /// <summary>
    /// Change-employee action handler built on PrEmployeeActionHandlerBase, from which it takes
    /// form, connection and cache helpers.
    /// </summary>
    public class Handler : PrEmployeeActionHandlerBase
    {
        public Handler(ActionProcessorConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(actionProcessorServiceConfig, systemConfig, logger, organizationContext)
        {

        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing runs before the try block, so malformed InputJson throws to the caller
            // instead of returning Failed.
            JObject inputModelRoot = JObject.Parse(actionInstance.InputJson);

            #region Parse Model Components
            var payrollDefaultsModel = inputModelRoot?.SelectToken("PayrollDefaults");
            var currentJobModel = inputModelRoot?.SelectToken("CurrentJob");
            var standardPayModel = inputModelRoot?.SelectToken("StandardPay");
            var primaryDirectDepositModel = inputModelRoot?.SelectToken("PrimaryDirectDeposit");
            var garnishmentAllocationModel = inputModelRoot?.SelectToken("GarnishmentAllocation");
            var canadaDataModel = inputModelRoot?.SelectToken("CanadaData");
            var australiaDataModel = inputModelRoot?.SelectToken("AustraliaData");
            // The key section locates the record to update and must be a JSON object.
            var keyModel = inputModelRoot?.SelectToken("__key");
            var customFieldsModel = inputModelRoot?.SelectToken("__custom_fields");
            #endregion

            try
            {
                // The connection comes back already open, since a transaction is started on it
                // directly.
                using (var connection = GetOpenConnection())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        var form = GetPrEmployeeForm(transaction);

                        if (keyModel is JObject keyObject)
                        {
                            var key = keyObject.ToObject<EmployeeKey>();
                            // A null result means no PREH row matched either way of identifying
                            // the employee.
                            var keyId = GetEmployeeToUpdate(key, transaction);

                            if (keyId == null)
                            {
                                return ActionFailed("No records for provided key found in Vista DB", "KeyID", "Not Found");
                            }

                            // Loading before the property pass means input values overwrite the
                            // loaded ones, while fields absent from the input keep their stored
                            // values.
                            form.Load(keyId.Value, transaction);
                        }
                        else
                        {
                            // Reached when __key is missing or is not an object.
                            return ActionFailed("Existing Employee could not be found to update with the given Key as the Key could not be parsed.", "", "Bad Request");
                        }


                        #region Set Form Properties

                        // Root values are applied first, then each section in turn, with custom
                        // fields last.
                        form.SetFormPropertiesAndActivateFromJToken(inputModelRoot, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(payrollDefaultsModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(currentJobModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(standardPayModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(primaryDirectDepositModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(garnishmentAllocationModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(canadaDataModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(australiaDataModel, transaction);
                        form.SetFormPropertiesAndActivateFromJToken(customFieldsModel, transaction);

                        #endregion

                        (var successful, var saveResults, var validationFailures) = form.Save(transaction);

                        if (!successful)
                        {
                            // Validation failures are returned and the transaction is left
                            // uncommitted.
                            return QueuedActionHandlerOutcome.Failed(validationFailures.ConvertValidationResultsToOutput());
                        }

                        var response = saveResults.First();

                        // Commit only after a successful save.
                        transaction.Commit();

                        var output = new EmployeeActionSuccess
                        {
                            Employee = int.Parse(response["Employee"].ToString()),
                            KeyID = int.Parse(response["KeyID"].ToString()),
                            PRCo = int.Parse(response["PRCo"].ToString()),
                            SortName = response["SortName"].ToString()
                        };

                        // Output has the same shape as the add action's and is keyed by the saved
                        // row's KeyID.
                        return QueuedActionHandlerOutcome.Successful(output, GetCacheChanges((long)output.KeyID));
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Warn(e.Message, e);

                return QueuedActionHandlerOutcome.Failed(new
                {
                    errors = new[] {
                        new { message = e.Message }
                    }
                });
            }
        }

        /// <summary>
        /// Matches on PRCo plus Employee or on KeyID; a null parameter compares as NULL and matches
        /// nothing, so either pair or KeyID alone works. If the two conditions hit different rows,
        /// QuerySingleOrDefault throws and the catch returns Failed.
        /// </summary>
        private long? GetEmployeeToUpdate(EmployeeKey employeeKey, IDbTransaction tran)
        {
            var KeyID = tran.Connection.QuerySingleOrDefault<int?>(@"SELECT KeyID FROM [PREH] WHERE (PRCo = @PRCo AND Employee = @Employee) OR (KeyID = @KeyId)", employeeKey, tran);

            if (KeyID == null)
                return null;

            return (long)KeyID;
        }
    }
}
