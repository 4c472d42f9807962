/*
 * Handles a queued change to an existing service agreement, all within one transaction. The record
 * is found from the "__key" object and loaded into the SMAgreement form. The form is updated from
 * the input and its custom fields, passed through AgreementsServices.ProcessRecord, and saved. A
 * second load-and-save then applies StartDate and BillingReduction and recomputes remaining
 * totals, and on success the result carries a cache upsert for the agreement.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.sm.v2.agreements._Models;
using GnetLogger;
using PriviNia.Core;
using System.Linq;
using Dapper;
using static System.FormattableString;

namespace Velrilin.Attachments.Vista.sm.v2.agreements.change
{
    public class ChangeAgreementsHandler : FormV2BasedActionHandler<ChangeRemoveSuccess>
    {
    
        public ChangeAgreementsHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(System.Data.IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMAgreement", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveSuccess, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction,
            JObject inputObject)
        {

            // A key that matches no row ends the action with a not-found error on "__key" before
            // the form is loaded.
            var SMAgreement = GetCustomerKey(inputObject["__key"], transaction);
            if (SMAgreement == null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }
            form.Load(SMAgreement.SMAgreementID, transaction, false);
            form.ActivateFormProperties(new[] { "CustGroup" });
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            // StartDate and BillingReduction are deactivated after the bulk apply, so the first
            // save does not take them from here. UpdateTotalRemaining applies them after the rest
            // is saved, and the reduction feeds the remaining-total calculation there.
            form.GetProperty("StartDate").IsActive = false;
            form.GetProperty("BillingReduction").IsActive = false;

            var customFields = inputObject["__custom_fields"] as JObject;
            if (customFields != null)
            {   
                form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
            }

            // Renewal rules run after all input and custom fields are applied, so they see the
            // final auto-renew and RenewThrough values.
            AgreementsServices.ProcessRecord(form, transaction);

            var (succeeded, savedAgreement, validationResults) = form.Save(transaction);

            if (!succeeded)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            // The key built from the first saved row supplies the ID for both the second save and
            // the cache change.
            var keyModel = new AgreementsKey(savedAgreement.First());

            //Update Total Remaining now all members are saved.
            (succeeded, validationResults) = AgreementsServices.UpdateTotalRemaining(form, keyModel.SMAgreementID, inputObject, transaction);

            if (!succeeded)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            // Return success with a cache change that will update the agreements cache
            return Success(new ChangeRemoveSuccess(), new AgreementsCacheChange(SystemConfig, Logger).GetCacheChanges(keyModel.SMAgreementID));



        }

        /// <summary>
        /// Looks up the agreement by SMAgreementID when the key has one, and otherwise by SMCo,
        /// Agreement and Revision together. It returns null when no row matches, and the caller
        /// reports that as not found.
        /// </summary>
        private AgreementsKey GetCustomerKey(JToken inputKey, IDbTransaction transaction)
        {
            if (inputKey["SMAgreementID"] != null)
            {
                return transaction.Connection.Query<AgreementsKey>("SELECT SMAgreementID, SMCo, Agreement, Revision\r\n                    FROM SMAgreementExtended WITH (NOLOCK) \r\n                    WHERE SMAgreementID = @SMAgreementID", new
                {
                    SMAgreementID = inputKey["SMAgreementID"].Value<int>()
                }, transaction, buffered: true, null, null).FirstOrDefault();
            }
            return transaction.Connection.Query<AgreementsKey>("SELECT SMAgreementID, SMCo, Agreement, Revision\r\n                        FROM SMAgreementExtended WITH (NOLOCK) \r\n                        WHERE SMCo = @SMCo AND Agreement = @Agreement AND Revision = @Revision", new Dictionary<string, object> {
                {
                    "@SMCo",
                    inputKey["SMCo"].Value<int>()
                },
                {
                    "@Agreement",
                    inputKey["Agreement"].Value<string>()
                },
                {
                    "@Revision",
                    inputKey["Revision"].Value<int>()
                }
            }, transaction, buffered: true, null, null).FirstOrDefault();
        }
    }
}
