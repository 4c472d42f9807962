/*
 * Handles a queued action that adds a project inside one SQL transaction. It fills the
 * "PMProjects" form from the request and any custom fields, then defaults Department and TaxGroup
 * from the project's contract. The record is saved and committed, and a key of company, project
 * and KeyID is returned with cache changes from the base class.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2.jobs;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.pm.v2.projects.add
{
    public class Handler
        : JobActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext){}

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var requestObject = JObject.Parse(actionInstance.InputJson);
            // Custom fields are applied only when this token is a JSON object.
            var customFields = requestObject["__custom_fields"];

            // Parsing and reading PMCo happen before the try block. Exceptions here propagate to
            // the caller instead of becoming an ActionFailed result.
            var projectPMCo = requestObject["PMCo"].Value<int>();

            try
            {
                using (var connection = GetOpenConnection())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        var projectForm = FormFactory.LoadForm<Form>("PMProjects", transaction);

                        projectForm.Add(transaction, projectPMCo);
                        projectForm.SetFormPropertiesAndActivateFromJToken(requestObject, transaction);

                        if (customFields is JObject)
                        {
                            projectForm.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
                        }

                        // TaxGroup is activated explicitly, so it is active before its default is
                        // applied below.
                        projectForm.ActivateFormProperties(new List<string>() { "TaxGroup" });

                        // Reads the Contract value that the request just set. A missing value
                        // throws, and the catch block reports it.
                        var contract = projectForm.GetProperty("Contract").Value.ToString();

                        (string department, string taxGroup) = GetContractData(projectPMCo, contract, transaction);

                        // The contract's department and tax group fill these fields only when the
                        // request did not set them.
                        projectForm.ApplyDefaultValueIfNotSet("Department", department, transaction);
                        projectForm.ApplyDefaultValueIfNotSet("TaxGroup", taxGroup, transaction);

                        // The project key is read from the form before saving. It is used both in
                        // the returned key and for the cache changes.
                        var projectKey = projectForm.GetProperty("Project").Value.ToString();

                         var (success, savedRecords, validationResults) = projectForm.Save(transaction);

                        if(!success)
                        {
                            return QueuedActionHandlerOutcome.Failed(validationResults.ConvertToActionErrorResponse());
                        }

                        // Exactly one saved record is expected. A save that succeeds without one
                        // is reported as a failure.
                        var savedProject = savedRecords.SingleOrDefault();

                        if(savedProject == null)
                        {
                            var message = "Project save status was true, but was not found in the saved record set.";

                            Logger.Error(message);

                            return ActionFailed(transaction, message, "", "Unexpected Error");
                        }

                        // Commit runs only after the save succeeded and its record was found.
                        // Every earlier return leaves the transaction uncommitted.
                        transaction.Commit();

                        // KeyID is parsed from the saved record's string form, so a value outside
                        // the int range throws. The catch block then reports it, even though the
                        // commit has already happened.
                        var projectActionKey = new { PMCo = projectPMCo, Project = projectKey, KeyID = int.Parse(savedProject["KeyID"].ToString()) };

                        var cacheChanges = GetCacheChanges(projectPMCo, projectKey, projectActionKey.KeyID);

                        return QueuedActionHandlerOutcome.Successful(projectActionKey, cacheChanges);
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex.Message, ex);
                return ActionFailed(ex.Message, "", "Unexpected Error");
            }
        }

    }
}
