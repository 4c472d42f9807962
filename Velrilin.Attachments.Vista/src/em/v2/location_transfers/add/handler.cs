/*
 * Handles a queued add of an equipment location transfer within the caller's transaction. The
 * input JSON fills a new form record, which gets a sequence number one above the highest for that
 * company and equipment, and the form is saved. When the input carries attachments, a second form
 * gets one record per attachment, linked to the new LocationHistoryId, and is saved too. The
 * result holds the saved ids and a cache change for the new transfer.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.FormTooling;
using System.Data;
using System.Linq;
using static Velrilin.Attachments.Vista.ActionProcessor.FormBasedActionHandler<System.Object>;

using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Dapper;
using PriviNia.Core;


namespace Velrilin.Attachments.Vista.em.v2.location_transfers.add
{

    public class Handler : LocationTransferActionHandlerBase<LocationTransferAddActionSuccess>
    {

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }

        /// <summary>
        /// Properties are applied in order: the top-level input first, then __custom_fields and
        /// then the To object, each of the last two only when it is a JSON object.
        /// </summary>
        protected async override Task<FormResult<LocationTransferAddActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // inputObject is the action object
            // action object is actually the Form JSON

            // parse JToken objects off of inputObject
            JToken customFieldsObj = inputObject["__custom_fields"];
            // EMCo and Equipment are read up front because they feed the form's company, the
            // sequence lookup and the success payload.
            int EMCo = inputObject["EMCo"].Value<int>();
            string Equipment = inputObject["Equipment"].Value<string>();
            JToken Attachments = inputObject["Attachments"];
            JToken To = inputObject["To"];

            // Initialize the form with the EMCo
            form.Add(transaction, EMCo);

            // Set top-level properties passed into action form
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Use form helper methods to set custom fields
            if (customFieldsObj is JObject)
            {
                // apply any custom form properties
                form.SetFormPropertiesAndActivateFromJToken(customFieldsObj, transaction);
            }

            // Process aggregations
            if (To is JObject)
            {
                // apply To aggregation
                form.SetFormPropertiesAndActivateFromJToken(To, transaction);
            }

            // The computed number is set on property 20 only after all input properties have been
            // applied.
            var sequenceNumber = GetNextSequenceNumber(EMCo, Equipment, transaction);
            form.SetFormPropertyAndActivate(
                20,
                sequenceNumber,
                transaction
                );

            // call form.Save
            var (
                saveResult,
                savedRecords,
                validationResults
            ) = form.Save(transaction);

            // A failed save returns the converted validation results, and no attachments are
            // processed.
            if(!saveResult)
            {
                return Failed(validationResults.ConvertToActionErrorResponse());
            }

            // SingleOrDefault yields null for an empty record set and throws if the save returned
            // more than one record.
            var record = savedRecords.SingleOrDefault();

            if(record == null)
            {
                Logger.Error("Location Transfer save status was true, but was not found in the saved record set.");
                return Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                        {
                            new ActionError
                            {
                                Text = "Location Transfer save status was true, but was not found in the saved record set."
                            }
                        }
                });
            }

            LocationTransferAddActionSuccess success;

            // A null Attachments token, or one with no children such as an empty array, skips the
            // attachment form.
            if(Attachments != null && Attachments.HasValues)
            {
                // Sequence and LocationHistoryId are added to the input so AddAttachmentsToForm
                // can copy them onto each attachment; JObject.Add throws if the input already has
                // a property with either name.
                inputObject.Add("Sequence", sequenceNumber);
                inputObject.Add("LocationHistoryId", int.Parse(record["LocationHistoryId"].ToString()));

                var attachFormSave = this.CreateAttachmentsForm(transaction);
                this.AddAttachmentsToForm(attachFormSave, Attachments, inputObject, transaction);

                var (
                    saveStatus,
                    _,
                    results
                ) = attachFormSave.Save(transaction);

                // An attachment save failure returns its validation errors instead of the success
                // result.
                if (!saveStatus)
                {
                    return Failed(
                        results.ConvertToActionErrorResponse()
                    );
                }
            }

            // Sequence and LocationHistoryId come from the saved record rather than the computed
            // values, parsed from their string form.
            success = new LocationTransferAddActionSuccess
                {
                    Equipment = Equipment,
                    Sequence = int.Parse(record["Sequence"].ToString()),
                    EMCo = EMCo,
                    LocationHistoryId = int.Parse(record["LocationHistoryId"].ToString()),
                };

            // The cache change is built from the new LocationHistoryId.
            var cacheChanges = this.GetCacheChanges(success.LocationHistoryId);
            return Success(success, cacheChanges);
        }

        /// <summary>
        /// Returns MAX(Sequence) + 1 for the company and equipment, or 1 when none exist; with
        /// sequences 1, 2 and 5 recorded, it returns 6.
        /// </summary>
        protected int GetNextSequenceNumber(int company, string equipment, IDbTransaction transaction)
        {
            return transaction.Connection.ExecuteScalar<int>(@"SELECT ISNULL(MAX(Sequence), 0) + 1 FROM EMLocationHistory (NOLOCK) WHERE EMCo = @EMCo AND Equipment = @Equipment ", new { EMCo = company, Equipment = equipment }, transaction);
        }

        /// <summary>
        /// Each item becomes a new record on the attachment form. The parent's EMCo, Sequence,
        /// Equipment and LocationHistoryId are set first, then the item's own properties, then its
        /// __custom_fields.
        /// </summary>
        protected void AddAttachmentsToForm(Form form, JToken items, JObject locationTransfer, IDbTransaction transaction)
        {
            //EMLocationHistoryAttach -> AttachForm

            var locationTransferEMCo = locationTransfer["EMCo"].Value<int>();
            var locationTransferSequence = locationTransfer["Sequence"].Value<int>();
            var locationTransferEquipment = locationTransfer["Equipment"].Value<string>();
            var locationTransferLocationHistoryId = locationTransfer["LocationHistoryId"].Value<int>();

            foreach (var item in items)
            {
                form.Add(transaction, locationTransferEMCo);

                form.SetFormPropertyAndActivate("EMCo", locationTransferEMCo, transaction);
                form.SetFormPropertyAndActivate("Sequence", locationTransferSequence, transaction);
                form.SetFormPropertyAndActivate("Equipment", locationTransferEquipment, transaction);
                form.SetFormPropertyAndActivate("LocationHistoryId", locationTransferLocationHistoryId, transaction);

                form.SetFormPropertiesAndActivateFromJToken(item, transaction);

                // SelectToken returns null when the item has no __custom_fields, so those items
                // skip the second pass.
                if (item.SelectToken("__custom_fields") != null)
                {
                    form.SetFormPropertiesAndActivateFromJToken(item.SelectToken("__custom_fields"), transaction);
                }
            }
        }
    }
}
