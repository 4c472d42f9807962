/*
 * Applies a change to an existing fuel batch entry through the EMFuelPosting form and reports the
 * updated row as a cache upsert. The entry is found by the input's __key through the data reader,
 * loaded by KeyID, overwritten with the input's properties and saved within the caller's
 * transaction. The row is then read again, so the cache receives the saved values.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;

namespace Velrilin.Attachments.Vista.em.v2.fuel_batch_entries.change
{
    internal class EmFuelBatchEntriesChangeActionHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        private readonly EmFuelBatchEntriesDataReader _dataReader;

        public EmFuelBatchEntriesChangeActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
            _dataReader = new EmFuelBatchEntriesDataReader(systemConfig, Logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("EMFuelPosting", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<_Models.FuelBatchEntriesKey>();
            var jObject = _dataReader.GetViewpointObject(key);
            // A key with no matching row ends the action as NotFound before the form is touched.
            if(jObject == null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }
            form.Load(jObject["KeyID"].Value<long>(), transaction);
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

            var (success, results, validationResults) = form.Save(transaction);

            // Validation failures are returned as an error response, and no cache change is
            // produced.
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }
            var result = results.First();

            // The row is read again after the save with the same key, so the cache data reflects
            // any values the save changed and not only the input.
            var updatedJObject = _dataReader.GetViewpointObject(key);

            // The cache key is built from the KeyID in the first save result, for example
            // "keyid/4711", under the same endpoint the add handler uses.
            var cacheChanges = new Dictionary<string, List<CacheChange>>
            {
                {   "em/2/data/fuel_batch_entries", new List<CacheChange>
                    {
                        new CacheChange
                        {
                            Data = updatedJObject,
                            Key = $"keyid/{result["KeyID"]}",
                            Operation = "upsert"
                        }
                    }
                }
            };

            return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges);
        }
    }
}
