/*
 * Changes an existing location material through the "INMaterials" form. The key under __key is
 * resolved to a KeyID by LocationMatDataReader, and the form loads that record. The top-level
 * input is applied first, then the optional nested objects __MarkupDiscountRates,
 * __CurrentQuantities and __custom_fields, in that order, before saving. Success returns an empty
 * output with cache changes for the saved row's KeyID. Any exception becomes an unexpected-error
 * result attached to __key.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista._in.v2.location_mats._Models;
using System.Data;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista;

namespace Velrilin.Attachments.Vista._in.v2.location_mats.change
{
    public class InLocationMatsChangeHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        /// <summary>
        /// The reader is built once per handler from the config and logger.
        /// </summary>
        private readonly LocationMatDataReader _dataReader;

        public InLocationMatsChangeHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
                                base(systemConfig, logger, organizationContext)
        {
            _dataReader = new LocationMatDataReader(SystemConfig, Logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("INMaterials", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            try
            {
                var key = inputObject["__key"].ToObject<LocationMatKey>();
                // The lookup is not given the transaction.
                var locationMatKeyId = _dataReader.GetLocationMatsKeyId(key);
                // A null id means no row matches the key, so the handler reports NotFound before
                // the form is touched.
                if (locationMatKeyId == null)
                {
                    return NotFound().WithError("__key", "No records for provided key found in Vista DB");
                }

                form.Load(locationMatKeyId.Value, transaction, false);

                form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

                // Each nested group is applied only when it is a JSON object. Other value types
                // are silently ignored.
                if (inputObject["__MarkupDiscountRates"] is JObject jObj)
                {
                    form.SetFormPropertiesAndActivateFromJToken(jObj, transaction);
                }

                if (inputObject["__CurrentQuantities"] is JObject jObj2)
                {
                    form.SetFormPropertiesAndActivateFromJToken(jObj2, transaction);
                }
                if (inputObject["__custom_fields"] is JObject jObj3)
                {
                    form.SetFormPropertiesAndActivateFromJToken(jObj3, transaction);
                }

                var (success, collectionResult, validationResults) = form.Save(transaction);
                if (!success)
                {
                    return Failed(validationResults.ConvertToDefaultActionErrorResponse());
                }

                // First takes the first saved row, and any further rows are ignored.
                var recordFromCollection = collectionResult.First();
                // The KeyID is read back from the saved row rather than reusing the value from the
                // lookup.
                locationMatKeyId = long.Parse(recordFromCollection["KeyID"].ToString());

                var cacheChanges = await LocationMatServices.GetCacheChangesAsync(locationMatKeyId.Value, SystemConfig, Logger);
                return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges);
            }
            catch (Exception e)
            {
                // The message from any exception, such as a malformed __key or a failing save, is
                // reported against __key and is not logged here.
                return UnexpectedError().WithError("__key", e.Message);
            }
        }
    }
}
