/*
 * Handles a queued add of a call. It creates a new SMCallHandler form record for the input's
 * company, applies the input's fields, fills defaults for fields left unset, and saves within the
 * caller's transaction. On success it returns the new call's key and an upsert of the saved row
 * into the call handlers cache; on failure it returns the form validations as an error response.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.sm.v2.call_handlers._Models;
using CacheChange = Velrilin.Attachments.Vista.ActionProcessor.CacheChange;

namespace Velrilin.Attachments.Vista.sm.v2.call_handlers.add
{
    public class CallHandlerAddAction : FormV2BasedActionHandler<CallHandlerKey>
    {
        public CallHandlerAddAction(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("SMCallHandler", transaction);
        }

        protected override Task<FormResult<CallHandlerKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // SMCo must be present as an integer; the record is added under that company before
            // any other field is set.
            var company = inputObject["SMCo"].Value<int>();
            form.Add(transaction, company);

            // ContactGroup and CustGroup are activated whether or not the input carries them; the
            // input's own fields are activated as they are set on the next line.
            form.ActivateFormProperties(new List<string>()
            {
                "ContactGroup",
                "CustGroup"
            });

            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            // Defaults come after the input, so only fields the input did not set receive them:
            // the current local date and time for CallDate and CallTime, and N for each flag.
            form.ApplyDefaultValueIfNotSet("CallDate", DateTime.Now, transaction);
            form.ApplyDefaultValueIfNotSet("CallTime", DateTime.Now, transaction);
            form.ApplyDefaultValueIfNotSet("Closed", "N", transaction);
            form.ApplyDefaultValueIfNotSet("NewCustomer", "N", transaction);
            form.ApplyDefaultValueIfNotSet("ARCustomerCreated", "N", transaction);
            form.ApplyDefaultValueIfNotSet("SMCustomerCreated", "N", transaction);
            form.ApplyDefaultValueIfNotSet("NewSite", "N", transaction);
            form.ApplyDefaultValueIfNotSet("SiteCreated", "N", transaction);
            form.ApplyDefaultValueIfNotSet("WorkOrderCreated", "N", transaction);

            var (isSuccess, results, validations) = form.Save(transaction);

            if (!isSuccess)
            {
                return Task.FromResult<FormResult<CallHandlerKey, ActionErrorResponse>>(Failed(validations.ConvertToDefaultActionErrorResponse()));
            }

            // The first saved row carries the generated SMCallID and Call; int.Parse on their
            // string forms throws if any is missing or not numeric.
            var callHandlerInformation = results.First();
            var addedCallHandlerKey = new CallHandlerKey()
            {
                SMCallID = int.Parse(callHandlerInformation["SMCallID"].ToString()),
                SMCo = int.Parse(callHandlerInformation["SMCo"].ToString()),
                Call = int.Parse(callHandlerInformation["Call"].ToString())
            };

            var cacheChanges = new Dictionary<string, List<CacheChange>>
            {
                {
                    "sm/2/data/call_handlers", new List<CacheChange>
                    {
                        new CacheChange
                        {
                            // The cache data here is the save result itself, whereas the change
                            // handler re-reads SMCall after saving.
                            Data = JObject.FromObject(callHandlerInformation),
                            Key = $"id/{addedCallHandlerKey.SMCallID}",
                            Operation = "upsert",
                        }
                    }
                },
            };

            return Task.FromResult<FormResult<CallHandlerKey, ActionErrorResponse>>(Success(addedCallHandlerKey, cacheChanges));
        }
    }
}
