/*
 * Queued action handler that updates an existing IN location through the "INLocations" form, using
 * the transaction and form supplied by the FormV2BasedActionHandler base. It resolves "__key" to a
 * current location through the locations DataReader, loads that record into the form, applies the
 * flattened input and saves. Afterwards it reads the location again, so the cache upsert carries
 * the stored record with its Roles and Workflow children. A missing record returns NotFound and a
 * validation failure returns Failed, and neither produces a cache change.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using GnetLogger;
using PriviNia.Core;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;

namespace Velrilin.Attachments.Vista._in.v2.locations.change
{
    public class InLocationsChangeHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        /// <summary>
        /// One reader per handler instance; each lookup opens its own connection through it.
        /// </summary>
        private readonly DataReader _dataReader;

        public InLocationsChangeHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig: systemConfig, logger: logger, organizationContext: organizationContext)
        {
            _dataReader = new DataReader(systemConfig, logger);
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("INLocations", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // The key may carry a KeyID or INCo plus Loc, and GetViewpointObject picks the filter
            // accordingly.
            var key = inputObject["__key"].ToObject<_Models.LocationsKey>();
            var viewPointObject = _dataReader.GetViewpointObject(key);

            if (viewPointObject is null)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }

            // The form is always loaded by the KeyID read from the database, so keys given only by
            // INCo and Loc work too.
            form.Load(viewPointObject["KeyID"].Value<long>(), transaction, false);

            LocationsService.FlatInput(inputObject);

            form.SetFormPropertiesAndActivateFromJToken(
                token: inputObject,
                transaction: transaction);

            var (success, outputRecords, validationResults) = form.Save(transaction);
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            // Rereads with the same key so the cache gets the saved state together with its Roles
            // and Workflow children.
            var loadedDatabaseObject = _dataReader.GetViewpointObject(key);

            // The cache area is fixed as "in/2/data/locations", and the entry key is "keyid/"
            // followed by the reread record's KeyID.
            var cacheChanges = new Dictionary<string, List<CacheChange>>
            {
                { "in/2/data/locations", new List<CacheChange> { new CacheChange { Data = loadedDatabaseObject, Key = $"{"keyid"}/{ loadedDatabaseObject["KeyID"]}", Operation = "upsert" } } }
            };

            return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges: cacheChanges);
        }
    }
}
