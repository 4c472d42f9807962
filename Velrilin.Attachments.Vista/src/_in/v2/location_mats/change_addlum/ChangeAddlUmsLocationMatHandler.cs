/*
 * Changes an additional unit-of-measure row of a location material through the "INMaterialsAddlUM"
 * form. The __key is resolved to a row id, where 0 means not found. After the form loads that row,
 * the input and any custom fields are applied. When Conversion has been set, cost and price are
 * recalculated and used only where they are still unset. After saving, the parent location
 * material's KeyID is looked up from the saved row's INCo, Loc, MatlGroup and Material, and the
 * cache changes for that parent are returned.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Dapper;
using Velrilin.Attachments.Vista;
using System.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista._in.v2.location_mats._Models;
using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista;

namespace Velrilin.Attachments.Vista._in.v2.location_mats.change_addlum
{
    public class ChangeAddlUmsLocationMatHandler : FormV2BasedActionHandler<ChangeRemoveActionSuccessOutput>
    {
        public ChangeAddlUmsLocationMatHandler(ViewpointSystemConfig systemConfig, ILogger logger,
                                IOrganizationContext organizationContext) :
                                base(systemConfig, logger, organizationContext)
        { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("INMaterialsAddlUM", transaction);
        }

        protected override async Task<FormResult<ChangeRemoveActionSuccessOutput, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            var key = inputObject["__key"].ToObject<LocationMatAddUmKey>();
            var locationMatKeyId = await LocationMatServices.GetLocationMatAddUmKeyIdAsync(key, transaction);
            // Here 0 is the not-found value, unlike the null returned by the location material
            // reader.
            if (locationMatKeyId == 0)
            {
                return NotFound().WithError("__key", "No records for provided key found in Vista DB");
            }
            form.Load(locationMatKeyId, transaction, false);
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            var token = inputObject["__custom_fields"];
            if (token is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(token, transaction);
            }
            // Cost and price are recalculated only when Conversion has been set on the form.
            if (form.GetProperty("Conversion").IsSet)
            {
                (decimal stdCost, decimal price) = LocationMatServices.CalculateCostAndPrice(form, transaction);
                // An explicit StdCost or Price from the input is kept, and the calculated value
                // only fills the gap.
                form.ApplyDefaultValueIfNotSet("StdCost", stdCost, transaction);
                form.ApplyDefaultValueIfNotSet("Price", price, transaction);
            }//Default Cost and Price   

            var (success, collectionResult, validationResults) = form.Save(transaction);
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }

            // Single throws unless the save returned exactly one row.
            var recordFromCollection = collectionResult.Single();

            // UM is left out of this key because the cache changes belong to the parent location
            // material, not to the unit row.
            var cacheChanges = await LocationMatServices.GetCacheChangesAsync(LocationMatServices.GetLocationMatsKeyId(new LocationMatKey
            {
                INCo = int.Parse(recordFromCollection["INCo"].ToString()),
                Loc = recordFromCollection["Loc"].ToString(),
                MatlGroup = int.Parse(recordFromCollection["MatlGroup"].ToString()),
                Material = recordFromCollection["Material"].ToString()
            }, transaction), SystemConfig, Logger);

            return Success(new ChangeRemoveActionSuccessOutput(), cacheChanges);
        }
    }
}
