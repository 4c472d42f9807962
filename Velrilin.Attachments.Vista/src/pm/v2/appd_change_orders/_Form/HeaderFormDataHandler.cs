namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using GnetLogger;
    using GnetLogger.Models;
    using PriviNia.Core.SystemInterface;
    using Velrilin.Attachments.Vista.ConfigModels;
    using Velrilin.Attachments.Vista.Exceptions;
    using Velrilin.Attachments.Vista.FormTooling;
    using Velrilin.Attachments.Vista.jc.v2.jobs;
    using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess;
    using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
    using Newtonsoft.Json.Linq;
    
    /// <summary>
    /// This class provides methods for saving approved change orders using the form API.
    /// </summary>
    public class HeaderFormDataHandler
    {
        private readonly string[] PRIMARY_KEY_COLUMNS = new[] { "PMCo", "Project" };

        private readonly ViewpointSystemConfig _systemConfig;
        private readonly ILogger _logger;
        private readonly DataReader _projectDataReader;
        private readonly LineFormDataHandler _lineFormDataHandler;

        /// <summary>
        /// Builds a new instance of HeaderFormDataHandler.
        /// </summary>
        /// <param name="systemConfig">The configuration associated with the system that the target Viewpoint E6 database resides in.</param>
        /// <param name="logger">An ILogger instance.</param>
        public HeaderFormDataHandler(ViewpointSystemConfig systemConfig, ILogger logger)
        {
            _logger = logger;
            _systemConfig = systemConfig;
            // The project reader is built once per handler and reused for every default-contract
            // lookup.
            _projectDataReader = new DataReader(_systemConfig, _logger, null);
            _lineFormDataHandler = new LineFormDataHandler(_systemConfig, _logger);
        }

        public Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("PMACOS", transaction, null, null, null, null);
        }

        /// <summary>
        /// Creates a new approved change order and line groups, and lines if applicable.
        /// </summary>
        /// <param name="entryObject">The header data to use to create the new approved change order.</param>
        /// <returns>The key of the newly created approved change order.</returns>
        public AcoKey Add(Form form, IDbTransaction transaction, JObject entryObject)
        {
            // Add the form entity.
            form.Add(transaction, entryObject["PMCo"].Value<int>());

            // Setting all of our property values.
            form.ActivateFormProperties(PRIMARY_KEY_COLUMNS);
            // The properties are set again after the PMCo/Project activation, so the key columns
            // are active when the remaining values are applied.
            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
            
            // Let's set default values if they're needed.
            SetDefaultValues(form, entryObject, transaction);
            
            // Save the form entry.
            var keyValues = Save(form, transaction, entryObject);

            // Saving all of our line entries.
            _lineFormDataHandler.AddMany(entryObject, transaction);

            return keyValues;
        }

        /// <summary>
        /// Updates an existing approved change order header.
        /// </summary>
        /// <param name="entryObject">The approved change order to update.</param>
        /// <returns>The key of the updated approved change order.</returns>
        public AcoKey Change(Form form, IDbTransaction transaction, JObject entryObject)
        {
            // The incoming "__key" is only the natural key; the record must exist before it is
            // loaded by its KeyID.
            var keyObject = entryObject["__key"].ToObject<AcoKey>();
            var verificationObject = ((JToken)ApprovedChangeOrderDataAccess.QueryByNaturalKey(keyObject, transaction))?.ToObject<AcoKey>();
            // The query result is null when no order matches the key, so an unknown key fails
            // before anything is loaded or changed.
            if (verificationObject == null)
            {
                throw new KeyNotFoundException();
            }

            form.Load(verificationObject.KeyID, transaction);

            // Activate form properties, and then set the values.
            form.ActivateFormProperties(PRIMARY_KEY_COLUMNS);
            form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);

            return Save(form, transaction, entryObject);
        }

        /// <summary>
        /// A simple save function for our form, used by Change and Add.
        /// </summary>
        private AcoKey Save(Form form, IDbTransaction transaction, JObject entryObject)
        {
            var projectProperty = form.GetProperty("Project");
            // Reassigns the project to form property index 0 before custom fields and save, so
            // both Add and Change save with the project value the form already holds.
            form.SetFormPropertyAndActivate(0, projectProperty.Value, transaction);
            
            // Custom fields will cause set errors if the field names aren't defined yet.
            // So we can check for the fields, and first assign the custom fields.
            var customFieldObject = entryObject["__custom_fields"];
            // A missing or non-object "__custom_fields" value is ignored rather than rejected.
            if (customFieldObject is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(customFieldObject, transaction);
            }

            // Save runs only after the custom fields are assigned, so the custom field values
            // reach the record.
            var (saveStatus, savedEntryData, errorMessages) = form.Save(transaction);

            // Do we have errored out?
            if (saveStatus == false)
            {
                throw new ActionErrorException(errorMessages.ConvertToActionErrorResponse());
            }

            // SingleOrDefault yields null for an empty set but throws if the save returns more
            // than one record.
            var savedEntryRecord = savedEntryData.SingleOrDefault();
            VerifySavedRecord(savedEntryRecord);

            return new AcoKey
            {
                PMCo = int.Parse(savedEntryRecord["PMCo"].ToString()),
                Project = savedEntryRecord["Project"].ToString(),
                ACO = savedEntryRecord["ACO"].ToString()
            };
        }

        /// <summary>
        /// Sets default values for our form handler.
        /// </summary>
        private void SetDefaultValues(Form form, JObject entryObject, IDbTransaction transaction)
        {
            // ACO.
            form.ApplyDefaultValueIfNotSet("ACO", () =>
            {
                // GetNextACO also writes the generated ACO into entryObject, so the line handler
                // called after Save sees the same ACO; if the caller already sent an ACO, Add
                // throws because the key already exists.
                return this.GetNextACO(entryObject, transaction);
            }, transaction);

            // ACO Sequence.
            form.ApplyDefaultValueIfNotSet("ACOSequence", () =>
            {
                // Runs after the ACO default is applied, because the stored procedure reads PMCo,
                // Project and ACO from the form; reordering these defaults would leave ACO unset
                // here.
                return this.GetNextACOSequence(form, transaction);
            }, transaction);

            // Approval Date.
            form.ApplyDefaultValueIfNotSet("ApprovalDate", DateTime.Now.Date, transaction);

            // Contract.
            form.ApplyDefaultValueIfNotSet("Contract", this.GetDefaultContract(entryObject), transaction);
        }

        /// <summary>
        /// Gets the contract of the job that belongs to the current project.
        /// </summary>
        private string GetDefaultContract(JObject entryObject)
        {
            var PMCo = entryObject["PMCo"].Value<int>();
            var Project = entryObject["Project"].Value<string>();
            var jobsObjects = _projectDataReader.GetJobs(PMCo, Project);

            // Single() throws when the project has no job or more than one job, so Add fails
            // rather than guessing a contract.
            return jobsObjects.Single()["Contract"].Value<string>();
        }

        /// <summary>
        /// Gets the next ACO for the current natural key.
        /// 
        /// This method will also add the ACO field to the current request object.
        /// </summary>
        private string GetNextACO(JObject entryObject, IDbTransaction transaction)
        {
            var keyObject = entryObject.ToObject<AcoKey>();
            var nextAco = ApprovedChangeOrderDataAccess.GetNextAcoByNaturalKey(keyObject, transaction);

            entryObject.Add("ACO", nextAco);
            return nextAco;
        }

        /// <summary>
        /// Gets the next ACO Sequence for the current form data.
        /// </summary>
        private int GetNextACOSequence(Form form, IDbTransaction transaction)
        {
            var (RetVal, ACOSequence, msg, retError) = StoredProcedures.vspPMOHDesc(
                int.Parse(form.GetProperty("PMCo").Value.ToString()),
                form.GetProperty("Project").Value.ToString(),
                form.GetProperty("ACO").Value.ToString(), transaction.Connection, transaction);

            // Any nonzero return code from the procedure is treated as failure, and its error text
            // is reported against ACOSequence.
            if (RetVal != 0)
            {
                throw new ActionErrorException("ACOSequence", retError);
            }

            return ACOSequence;
        }

        /// <summary>
        /// We will attempt to verify that the save operation was successful.
        /// </summary>
        private void VerifySavedRecord(IDictionary<string, object> savedEntryRecord)
        {
            // If this is null, we log a message and fail with an unexpected error.
            if (savedEntryRecord == null)
            {
                // Reached when the form reports success but returns no record, so the caller gets
                // an error instead of a null key.
                var errorResponseMessage = "Approved change order save status was true, but was not found in the saved record set.";
                _logger.Error(errorResponseMessage, null, null);
                throw new Velrilin.Attachments.Vista.Exceptions.ActionErrorException(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>() { new ActionError { Text = errorResponseMessage } }
                });
            }
        }
    }
}
