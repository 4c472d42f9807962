using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista._in.v2.location_mats._Models;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using static Velrilin.Attachments.Vista.FormToolingV2.FormExtensions;
using System.Data;

namespace Velrilin.Attachments.Vista._in.v2.location_mats.add
{
	public class AddLocationMatHandler 
		: FormV2BasedActionHandler<LocationMatKey>
	{
		//No other code or declarations to edit above this point during generation cycle!-----#

		public AddLocationMatHandler(
			ViewpointSystemConfig systemConfig,
			ILogger logger,
			IOrganizationContext organizationContext
			)
			: base(systemConfig, logger, organizationContext)
		{


		}

        protected override Form CreateForm(IDbTransaction transaction)
        {
			return FormFactory.LoadForm<Form>("INMaterials", transaction);
        }

		protected override async Task<FormResult<LocationMatKey, ActionErrorResponse>> HandleQueuedActionAsync(
			Form form,
			IDbTransaction transaction,
			JObject inputObject
			)
		{
			// INCo must be present and numeric; a missing key or a non-integer value throws before
			// the form is touched.
			int inco = inputObject["INCo"].Value<int>();

			form.Add(transaction, inco);

			// These properties are activated before the input is applied, so they are part of the
			// save even when the input omits them.
			form.ActivateFormProperties(new[] { "StdPrice", "PriceECM", "LastCost", "LastECM", "LastCostUpdate", "WeightConv", "PhaseGroup" });

			// Re-sets MatlGroup to the value Add already placed on the form, activating it before
			// the input can overwrite it.
			form.SetFormPropertyAndActivate("MatlGroup", form.GetProperty("MatlGroup").Value, transaction);

			//I need to set all properties in the form at once
			form.SetFormPropertiesAndActivateFromJToken(inputObject, transaction);

			//Some props are sent in the body that I need to manually handle. These are json objects that the properties are keyd to.
			// MARKUP AND DISCOUNT RATE TABLE
			if (inputObject["__MarkupDiscountRates"] is JObject markupDiscountObj)
			{
				// Nested tables are applied after the top-level fields, so a key present in both
				// places takes its value from the nested object.
				form.SetFormPropertiesAndActivateFromJToken(markupDiscountObj, transaction);
			}
			// CURRENT QUANTITITES TABLE
			if (inputObject["__CurrentQuantities"] is JObject currentFormQuantitiesObj)
			{
				form.SetFormPropertiesAndActivateFromJToken(currentFormQuantitiesObj, transaction);
			}
			// Custom Fields
			if (inputObject["__custom_fields"] is JObject customFieldsObj)
			{
				form.SetFormPropertiesAndActivateFromJToken(customFieldsObj, transaction);
			}

			// If the side did not send us default values, set a default value for most fields.
			form.ApplyDefaultValueIfNotSet("VendorGroup", form.GetProperty("VendorGroup").Value, transaction);
			// The vendor default is taken from the Vendor property itself, like the other
			// self-defaulted fields.
			form.ApplyDefaultValueIfNotSet("Vendor", form.GetProperty("Vendor").Value, transaction);
			// AvgCost and AvgECM fall back to the standard values, so these must run before
			// anything that changes StdCost or StdECM.
			form.ApplyDefaultValueIfNotSet("AvgCost", form.GetProperty("StdCost").Value, transaction);
			form.ApplyDefaultValueIfNotSet("AvgECM", form.GetProperty("StdECM").Value, transaction);
			form.ApplyDefaultValueIfNotSet("StdCost", form.GetProperty("StdCost").Value, transaction);
			form.ApplyDefaultValueIfNotSet("StdECM", form.GetProperty("StdECM").Value, transaction);
			form.ApplyDefaultValueIfNotSet("Active", "Y", transaction);
			form.ApplyDefaultValueIfNotSet("AutoProd", "N", transaction);
			form.ApplyDefaultValueIfNotSet("GLProdUnits", "N", transaction);
			form.ApplyDefaultValueIfNotSet("GLSaleUnits", "N", transaction);
			form.ApplyDefaultValueIfNotSet("AuditYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("LowStock", 0, transaction);
			form.ApplyDefaultValueIfNotSet("CustRate", 0, transaction);
			form.ApplyDefaultValueIfNotSet("JobRate", 0, transaction);
			form.ApplyDefaultValueIfNotSet("InvRate", 0, transaction);
			form.ApplyDefaultValueIfNotSet("EquipRate", 0, transaction);
			form.ApplyDefaultValueIfNotSet("LaborDirect", 0, transaction);
			form.ApplyDefaultValueIfNotSet("LaborSource", 0, transaction);
			form.ApplyDefaultValueIfNotSet("LaborMisc", 0, transaction);
			form.ApplyDefaultValueIfNotSet("LaborOverhead", 0, transaction);
			form.ApplyDefaultValueIfNotSet("COGSSource", 0, transaction);
			form.ApplyDefaultValueIfNotSet("COGSMisc", 0, transaction);
			form.ApplyDefaultValueIfNotSet("COGSCommission", 0, transaction);
			form.ApplyDefaultValueIfNotSet("COGSMiscFixed", 0, transaction);

			// Vendor validation runs only when material, vendor and material group are all set; if
			// any is null the check is skipped and the save goes ahead.
			if (form.GetProperty("Material").Value is not null
				&& form.GetProperty("Vendor").Value is not null
				&& form.GetProperty("MatlGroup").Value is not null)
			{
				var vendorValidationTuple = StoredProcedures.bspAPVendorVal(
					form.GetProperty("MatlGroup").GetIntValue(),
					form.GetProperty("Vendor").GetIntValue(),
					form.GetProperty("Material").Value.ToString(),
					transaction);

				// A nonzero first item means the procedure rejected the vendor, and its message in
				// the second item becomes the request error before anything is saved.
				if (vendorValidationTuple.Item1 != 0)
				{
					return BadRequest()
						.WithError(vendorValidationTuple.Item2);
				}
			}

			// Save returns the validity flag, the written rows and the validation results; nothing
			// further is written once it reports the form invalid.
			var (isValid, savedRecords, validationResults) = form.Save(transaction);

			if (!isValid)
			{
				return Failed(validationResults.ConvertToDefaultActionErrorResponse());
			}

			// Assuming only one row was updated, that is the structure of the applicationInsertOrUpdate update function.
			var savedRecord = savedRecords.Single();

			// Every key part is read back from the saved row rather than from the input, so KeyID
			// and any values the form filled in reflect what was stored.
			var returnId = new LocationMatKey()
			{
				KeyID = int.Parse(savedRecord["KeyID"].ToString()),
				INCo = int.Parse(savedRecord["INCo"].ToString()),
				MatlGroup = int.Parse(savedRecord["MatlGroup"].ToString()),
				Material = savedRecord["Material"].ToString(),
				Loc= savedRecord["Loc"].ToString()
			};

			// This is done after the material save because we need the KeyID.
			// If you are going to change this then you need to get the KeyID from
			// that return record differently.
			if (inputObject["AddlUMs"] != null && inputObject["AddlUMs"] is JArray addlUMs)
			{
				// Extra units of measure are keyed by returnId, so this must follow the material
				// save; a failure here returns Failed after the material row was already written
				// in the same transaction.
				var (addlUMsValid, addlUMsSaveResults) = LocationMatServices.AddlUMs(returnId, addlUMs, transaction);

	            if (!addlUMsValid)
	            {
	                return Failed(addlUMsSaveResults.ConvertToDefaultActionErrorResponse());
	            }
			}

			// Cache changes are looked up by the KeyID of the new row.
			var cacheChanges = await LocationMatServices.GetCacheChangesAsync(returnId.KeyID, SystemConfig, Logger);

			return Success(returnId, cacheChanges);
		}

		//No other code or declarations to edit below this point during generation cycle!-----#
	}

}
