/*
 * Adds an additional unit-of-measure row for a material at a location through the
 * "INMaterialsAddlUM" form, inside the caller's transaction. It reads the parent location material
 * to get its material group, pricing fields and KeyID, and fills the form's key fields from that
 * record and the input. Where the input leaves Price or StdCost empty, it works them out from the
 * conversion factor and the parent's values. It then applies the whole input object and any
 * custom-field object and saves. On success it builds the returned key from the saved row plus the
 * parent's KeyID, and returns cache changes for the parent location material.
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
using System.Globalization;
using Velrilin.Attachments.Vista;

namespace Velrilin.Attachments.Vista._in.v2.location_mats.add_addlums
{
    /// <summary>
    /// The result type is the additional-UM key, so callers get back the identity of the row that
    /// was created.
    /// </summary>
    public class AddAddlUmsLocationMatHandler : FormV2BasedActionHandler<LocationMatAddUmKey>
    {
        public AddAddlUmsLocationMatHandler(ViewpointSystemConfig systemConfig, ILogger logger,
                                IOrganizationContext organizationContext) :
                                base(systemConfig, logger, organizationContext)
        { }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("INMaterialsAddlUM", transaction);
        }
        protected override async Task<FormResult<LocationMatAddUmKey, ActionErrorResponse>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject inputObject)
        {
            // INCo, Material, Loc and UM are required key fields read directly from the input, and
            // UM names the additional unit being added.
            var inco = inputObject["INCo"].Value<int>();
            var Material = inputObject["Material"].ToString();
            var loc = inputObject["Loc"].ToString();
            var um = inputObject["UM"].ToString();
            // The form is opened as a new record under this company before any property is set on
            // it.
            form.Add(transaction, inco);
            // The parent row supplies MatlGroup, StdPrice, StdCost, PriceECM, StdECM and KeyID for
            // the rest of the method.
            var locationMat = LocationMatServices.GetINMTProperties(new LocationMatKey() { Loc = loc, INCo = inco, Material = Material }, transaction);
            int matGroup = int.Parse(locationMat.GetValue("MatlGroup").ToString());

            // The material group comes from the parent record, not from the input, so the new row
            // always matches its parent's group.
            form.SetFormPropertyAndActivate("Loc", loc, transaction);
            form.SetFormPropertyAndActivate("MatlGroup", matGroup, transaction);
            form.SetFormPropertyAndActivate("Material", Material, transaction);

            //get conversion factor
            //assign default values
            (var Desc, var UM, var conversionDefault) = StoredProcedures.bspINMatlUMVal(Material, matGroup, um, transaction);

            // For each value, a non-empty input wins and is parsed with the invariant culture.
            // Otherwise Conversion falls back to the stored procedure's default and the others
            // fall back to the parent record. For example, Conversion "" gives conversionDefault,
            // while "12.5" gives 12.5.
            decimal conversionValue = IsNullOrEmpty(inputObject["Conversion"]) ? conversionDefault : decimal.Parse(inputObject["Conversion"].ToString(), CultureInfo.InvariantCulture);
            decimal priceValue = IsNullOrEmpty(inputObject["Price"]) ? decimal.Parse(locationMat.GetValue("StdPrice").ToString()) : decimal.Parse(inputObject["Price"].ToString(), CultureInfo.InvariantCulture);
            decimal stdCostValue = IsNullOrEmpty(inputObject["StdCost"]) ? decimal.Parse(locationMat.GetValue("StdCost").ToString()) : decimal.Parse(inputObject["StdCost"].ToString(), CultureInfo.InvariantCulture);
            string priceECMValue = IsNullOrEmpty(inputObject["PriceECM"]) ? locationMat.GetValue("PriceECM").ToString() : inputObject["PriceECM"].ToString();
            // The parent column is named StdECM, but the input field is StdCostECM.
            string stdCostECMValue = IsNullOrEmpty(inputObject["StdCostECM"]) ? locationMat.GetValue("StdECM").ToString() : inputObject["StdCostECM"].ToString();

            (decimal price, decimal stdCost) = LocationMatServices.ConversionDefaulting(conversionValue, priceValue, priceECMValue, stdCostValue, stdCostECMValue);

            // The value computed by ConversionDefaulting is used only when the input had no
            // StdCost. An explicit input value is stored as given.
            if (IsNullOrEmpty(inputObject["StdCost"]))
            {
                form.SetFormPropertyAndActivate("StdCost", stdCost, transaction);
            }
            else
            {
                form.SetFormPropertyAndActivate("StdCost", stdCostValue, transaction);
            }
            form.SetFormPropertyAndActivate("StdCostECM", stdCostECMValue, transaction);

            // Same rule as for StdCost: the computed price is used only when the input omitted
            // Price.
            if (IsNullOrEmpty(inputObject["Price"]))
            {
                form.SetFormPropertyAndActivate("Price", price, transaction);
            }
            else
            {
                form.SetFormPropertyAndActivate("Price", priceValue, transaction);
            }
            form.SetFormPropertyAndActivate("PriceECM", priceECMValue, transaction);

            // These four fields are activated without being given values here.
            form.ActivateFormProperties(new[] { "Conversion", "LastCost", "LastECM", "LastCostUpdate" });

            // The whole input is applied after the computed values have been set.
            form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);
            //puts all the custom fields from the input object into the view
            var token = inputObject["__custom_fields"];
            // Only an object is applied. A missing, null or non-object __custom_fields is skipped.
            if (token is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(token, transaction);
            }
            // LastECM gets "E" only when nothing earlier in the method has set it.
            form.ApplyDefaultValueIfNotSet("LastECM", "E", transaction);



            var (success, collection, validationResults) = form.Save(transaction);
            // The saved record is read only after the success check.
            if (!success)
            {
                return Failed(validationResults.ConvertToDefaultActionErrorResponse());
            }
            // Single throws unless the save returned exactly one row.
            var recordFromCollection = collection.Single();
            // KeyID is the parent location material's id, and every other part comes from the
            // saved row.
            var resultingUmAddlKey = new LocationMatAddUmKey
            {
                KeyID = int.Parse(locationMat.GetValue("KeyID").ToString()),
                INCo = int.Parse(recordFromCollection["INCo"].ToString()),
                MatlGroup = int.Parse(recordFromCollection["MatlGroup"].ToString()),
                Material = recordFromCollection["Material"].ToString(),
                Loc = recordFromCollection["Loc"].ToString(),
                UM = recordFromCollection["UM"].ToString()
            };

            // The parent's id is resolved from the new key within the same transaction, and the
            // cache changes are for that parent.
            var cacheChanges = await LocationMatServices.GetCacheChangesAsync(LocationMatServices.GetLocationMatsKeyId(resultingUmAddlKey, transaction), SystemConfig, Logger);

            return Success(resultingUmAddlKey, cacheChanges);
        }

        /// <summary>
        /// True for a missing property, a JSON null or an empty string. " ", 0 and false count as
        /// present.
        /// </summary>
        private static bool IsNullOrEmpty(JToken token)
        {
            return token == null || token.Type == JTokenType.Null || (token.Type == JTokenType.String && token.ToString() == "");
        }
    }
}
