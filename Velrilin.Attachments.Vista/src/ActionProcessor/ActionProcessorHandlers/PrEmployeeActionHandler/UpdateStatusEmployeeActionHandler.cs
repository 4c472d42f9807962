/*
 * The input JSON is read twice: once as a raw JObject that records which fields were sent, and
 * once as a typed PrEmployee that holds their values. The stored row is selected by Employee, and
 * the sent fields are copied onto it by reflection. The merged record is validated, and
 * DatabaseMutator.Update then writes it inside the same transaction. The cache entry is built from
 * the in-memory record after the commit rather than re-read from the database.
 */
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using System.Linq;
using GnetLogger;
using PriviNia.Core;
using System;
using System.Threading.Tasks;
using Velrilin.Core.InterfaceSystem;
using System.Reflection;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrEmployeeActionHandler
{
    /// <summary>
    /// Handles the action of updating an employee
    /// Validates the given data and finds the baseEmployee(Native Database employee table) from db
    /// Then Overwrite new properties to the existing Employee object
    /// Update the changes in Database and return results
    /// </summary>
    public class UpdateStatusEmployeeActionHandler : ActionHandlerBase
    {
        public UpdateStatusEmployeeActionHandler(
            ViewpointActionProcessorServiceConfig actionProcessorServiceConfig,
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext) { }

        /// <summary>
        /// No exception is caught in this method. A missing Employee field, no matching employee or
        /// several matches, or a database error all propagate to the caller.
        /// </summary>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // The raw object keeps the exact set of keys that were sent, and that set decides both
            // which properties are overwritten and which names go to Update.
            JObject actionParameters = JObject.Parse(actionInstance.InputJson);
            PrEmployee prEmp = JObject.Parse(actionInstance.InputJson).ToObject<PrEmployee>();
            using (SqlConnection conn = DatabaseMutator.GetOpenConnection())
            {
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    // The lookup filters bPREH on Employee alone, using the string form of the
                    // JSON value.
                    IEnumerable<PrEmployee> recordsToUpdate = await DatabaseMutator.Select<PrEmployee>(
                        "bPREH",
                        new Dictionary<string, object>()
                        {
                            { "Employee" , actionParameters["Employee"].ToString() }
                        },
                        conn,
                        trans
                        );
                    // Single throws when no row or more than one row has that Employee value.
                    PrEmployee prEmpToUpdate = recordsToUpdate.Single();
                    // Only keys that exactly match a public PrEmployee property name, case
                    // included, are copied. Other keys are ignored, and properties that were not
                    // sent keep their stored values. Input {"Employee":"1050","ActiveYN":"N"}
                    // changes only Employee and ActiveYN.
                    foreach (var x in actionParameters)
                    {
                        PropertyInfo prop = prEmpToUpdate.GetType().GetProperty(x.Key);
                        if (prop != null)
                            prop.SetValue(prEmpToUpdate, GetPropValue(prEmp, x.Key));
                    }

                    // When ValidateRecordAsync returns true, a failed outcome is returned before
                    // Commit, so the disposed transaction writes nothing.
                    if (await ValidateRecordAsync(prEmpToUpdate, new[] { new PrEmployeeDownloadValidator(new PrEmployeeDatabaseValidator(DatabaseMutator), true) }))
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            Error = new
                            {
                                ErrorMessage = "Validation failed during updation (status) of Employee object in Viewpoint : " + ErrorText
                            }
                        });

                    // Update receives the names of the sent properties, a fixed list holding
                    // Employee and ActiveYN, the raw input values as a dictionary, and null.
                    await DatabaseMutator.Update(
                        prEmpToUpdate,
                        actionParameters.Properties().Select(p => p.Name).ToList(),
                        new List<string>() { "Employee", "ActiveYN" },
                        actionParameters.ToObject<Dictionary<string, object>>(),
                        null,
                        conn,
                        trans
                    );
                    trans.Commit();
                    // The reply reports one row and the record's KeyId.
                    return QueuedActionHandlerOutcome.Successful(new { Count = 1, Row = prEmpToUpdate.KeyId }, GetCacheChanges(actionInstance, prEmpToUpdate));
                }
            }
        }

        /// <summary>
        /// Builds an upsert keyed natural/{PrCo}/{Employee}: PrCo 1 and Employee 1050 give
        /// natural/1/1050. Data is the merged record held in memory.
        /// </summary>
        private Object GetCacheChanges(ActionInstance actionInstance, PrEmployee prEmployee)
        {
            var outgoingCacheData = new[]
                        {
                                new
                                {
                                    Operation = "upsert",
                                    KeyString = $"{"natural"}/{prEmployee.PrCo}/{prEmployee.Employee}",
                                    Data = prEmployee
                                }
                        };

            // For example, Code X, Version 2 and UrlPart employees give X/2/data/employees.
            var apiEndPoint = $"{actionInstance.DataObjectAction.DataObject.SystemInterface.Code}/{actionInstance.DataObjectAction.DataObject.SystemInterface.Version}/data/{actionInstance.DataObjectAction.DataObject.UrlPart}";

            return new Dictionary<string, object>()
            {
                { apiEndPoint, Newtonsoft.Json.Linq.JArray.FromObject(outgoingCacheData) }
            };
        }
    }
}
