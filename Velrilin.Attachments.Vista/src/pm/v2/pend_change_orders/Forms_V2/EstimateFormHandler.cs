/*
 * Creates and updates pending change order line estimates through a form definition, handling both
 * subcontract (SL) and purchase order (PO) detail. Add starts a new record and seeds the line key,
 * while Update loads the existing estimate by KeyID. Both then share the same path: apply the
 * entry object's fields, custom fields, budget and PO/SL details and defaults, recompute costs,
 * check the parent line exists and is not approved, validate, and save, all in the caller's
 * transaction. Form properties are shared state between these steps, so each step reads values
 * that earlier steps set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using appd_change_orders = Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using appd_change_orders_validation = Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Validation;
using Dapper;
using FluentValidation;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;
using Velrilin.Attachments.Vista.pm.v2.company_parameters._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2
{
	public class EstimateFormHandler : Form
	{
		/// <summary>
		/// Integer property identifiers, used with GetProperty and SetProperty alongside the string
		/// property names and as keys in the form property overrides.
		/// </summary>
		private const int DefaultPhaseDescription = 181;
		private const int DefaultBillFlag = 183;
		private const int DefaultItemUnitFlag = 184;
		private const int DefaultPhaseUnitFlag = 185;
		private const int DefaultActiveFlag = 186;
		private const int DefaultMaterialGroup = 187;
		private const int Description = 202;
		private const int Project = 204;
		private const int TrackHours = 208;
		private const int BillFlag = 215;
		private const int ItemUnitFlag = 216;
		private const int PhaseUnitFlag = 217;
		private const int ActiveYN = 218;
		private const int JCJPExistsFlag = 223;
		private const int Contract = 224;
		private const int Item = 225;
		private const int JcchUM = 227;
		private const int CurrentEstimatedUnits = 228;
		private const int CurrentEstimatedCost = 229;
		private const int ContractItemWarning = 230;
		private const int UMWarning = 231;
		private const int CurrentEstUnitCost = 232;
		private const int CurrentEstimatedHours = 233;
		private const int InsuranceCode = 234;
		private const int APCo = 272;
		private const int PCOItemPhaseOut = 290;
		private const int PCOItemCostTypeOut = 291;
		private const int PCOItemVendorOut = 292;
		private const int PCOItemSLOut = 293;
		private const int PCOItemUnitCostOut = 294;
		private const int PCOItemPOOut = 297;
		private const int PCOItemPOSLItemOut = 298;
		private const int PCOItemSeqOut = 299;
		private const int ItemInterfacedYN = 405;
		private const int PMSLItemInterfaced = 410;
		private const int EnforcePhaseCTEstLimitSL = 422;
		private const int EnforcePhaseCTEstLimitPO = 423;

		/// <summary>
		/// Checks the raw entry object, while the second validator checks the cost figures after
		/// CalculateEstimate has recomputed them.
		/// </summary>
		private readonly IValidation _estimateValidator = new EstimateValidation();
		private readonly IValidator<appd_change_orders._Models.EstimateCostsValidationModel> _estimateCostsValidator = new appd_change_orders_validation.EstimateCostsValidator();
		/// <summary>
		/// Reads PMCo before anything else because the two-argument Add overload of the base form
		/// needs the company. The four key parts are then set explicitly so that
		/// LoadFormValuesFromEntryObject can look up the pending change order from them.
		/// </summary>
		public (bool, IEnumerable<IDictionary<string, object>>, IEnumerable<ValidationResult>) Add(JToken entryObject, IDbTransaction transaction)
		{
			var pmCo = entryObject["PMCo"].Value<Int32>();

			Add(transaction, pmCo);

			ActivateFormProperties(new[]
			{
				"PMCo",
				"Project",
				"PCOType",
				"PCO",
				"PCOItem",
				"ACO",
				"ACOItem",
				"PhaseGroup",
			});

			SetProperty("PMCo", pmCo, transaction);
			SetProperty("Project", entryObject["Project"].Value<String>(), transaction);
			SetProperty("PCOType", entryObject["PCOType"].Value<String>(), transaction);
			SetProperty("PCO", entryObject["PCO"].Value<String>(), transaction);

			var poslType = entryObject["POSLTypeDetails"]?["__Type"]?.Value<String>() ?? string.Empty;

			LoadFormValuesFromEntryObject(entryObject, transaction, poslType);

			return ValidateAndSave(entryObject, transaction);
		}

		/// <summary>
		/// Finds the stored estimate's KeyID, loads that record into the form, and then applies the
		/// incoming values over it, so fields the entry omits keep their stored values.
		/// </summary>
		public (bool, IEnumerable<IDictionary<string, object>>, IEnumerable<ValidationResult>) Update(JToken entryObject, IDbTransaction transaction)
		{
			var pcoLineEstimateKeyId = GetOriginalPcoLineEstimate(entryObject, transaction); ;
  
			Load(pcoLineEstimateKeyId, transaction);

			var poslType = entryObject["POSLTypeDetails"]?["__Type"]?.Value<String>() ?? string.Empty;

			LoadFormValuesFromEntryObject(entryObject, transaction, poslType);

			return ValidateAndSave(entryObject, transaction);
		}

		/// <summary>
		/// Checks the parent line before validating or saving. It is looked up by PMCo, Project,
		/// PCOType, PCO and PCOItem. A missing line or one whose Approved flag is "Y" stops the
		/// action with an ActionErrorException, and nothing is saved.
		/// </summary>
		private (bool, IEnumerable<IDictionary<string, object>>, IEnumerable<ValidationResult>) ValidateAndSave(JToken entryObject, IDbTransaction transaction)
		{
			JObject pendChangeOrderLine = PcoLinesData.GetLineByNaturalKey(new _Models.PcoLineKey
			{
				PMCo = GetProperty("PMCo").GetValue<int>(),
				Project = GetProperty("Project").Value.ToString(),
				PCOType = GetProperty("PCOType").Value.ToString(),
				PCO = GetProperty("PCO").Value.ToString(),
				PCOItem = GetProperty("PCOItem").Value.ToString()
			},
			transaction);
			if (pendChangeOrderLine is null)
			{
				throw new ActionErrorException("LineItems", $"No line item was found for the key parameters.");
			}

			if (pendChangeOrderLine["Approved"]?.ToString() == "Y")
			{
				throw new ActionErrorException("Status", "This pending change order item is approved.");
			}

			Validate(entryObject);
			ValidateCosts();

			return Save(transaction);
		}

		private void Validate(JToken entryObject)
		{
			_estimateValidator.Validate(new EstimateValidationObject
			{
				EntryObject = (JObject)entryObject,
			});
		}

		/// <summary>
		/// Builds the cost model from the form values that CalculateEstimate has just written. An
		/// unset property parses as "0". TrackHours counts as true only for "Y". All failures are
		/// thrown together as one ActionErrorException.
		/// </summary>
		private void ValidateCosts()
		{
			decimal GetDecimal(string fieldName)
			{
				return decimal.Parse(GetProperty(fieldName).Value?.ToString() ?? "0");
			}

			var model = new appd_change_orders._Models.EstimateCostsValidationModel
			{
				TrackHours = GetProperty(TrackHours).Value?.ToString() == "Y",
				EstCost = GetDecimal("EstCost"),
				HourCost = GetDecimal("HourCost"),
				EstHours = GetDecimal("EstHours"),
				UnitCost = GetDecimal("UnitCost"),
				EstUnits = GetDecimal("EstUnits"),
				UnitHours = GetDecimal("UnitHours"),
				UM = GetProperty("UM").Value?.ToString(),
			};

			var results = _estimateCostsValidator.Validate(model);

			if (!results.IsValid)
			{
				throw new ActionErrorException(results.Errors);
			}
		}

		/// <summary>
		/// Does the steps in a fixed order: the entry fields first, then the pending change order
		/// lookup, which needs the key properties to be present, then custom fields, then the PO/SL
		/// and default handling, and the cost calculation last, because that calculation reads the
		/// UM and PurchaseUM defaults.
		/// </summary>
		private void LoadFormValuesFromEntryObject(JToken entryObject, IDbTransaction transaction, string poslType)
		{
			this.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);

			JObject pendingChangeOrder = PcoData.GetPendingChangeOrderByNaturalKey
			( new _Models.PcoKey
				{
					PMCo = GetProperty("PMCo").GetValue<int>(),
					Project = GetProperty("Project").Value.ToString(),
					PCOType = GetProperty("PCOType").Value.ToString(),
					PCO = GetProperty("PCO").Value.ToString()
				},
				transaction
			);

			var customFields = entryObject["__custom_fields"];
			// Custom fields are applied only when __custom_fields is a JSON object. Any other
			// shape is ignored.
			if (customFields is JObject)
			{
				this.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
			}
			HandlerPCOType(poslType, entryObject, pendingChangeOrder, transaction);

			CalculateEstimate(pendingChangeOrder["PricingMethod"].Value<string>(), transaction);
		}

		/// <summary>
		/// Budget details are applied only when the entry includes them and the pending change
		/// order's BudgetType is "Y".
		/// </summary>
		private void HandlerPCOType(string poslType, JToken entryObject, JObject pendChangeOrder, IDbTransaction transaction)
		{
			if (entryObject["BudgetTypeDetails"] != null
				&& pendChangeOrder["BudgetType"] != null
				&& pendChangeOrder["BudgetType"].Value<string>().Equals("Y"))
			{
				
				this.SetFormPropertiesAndActivateFromJToken(entryObject["BudgetTypeDetails"], transaction);
			}

			SetProperty(APCo, pendChangeOrder["APCo"]?.Value<int>(), transaction);

			// Phase and CostType are validated once PhaseGroup has a value. They are validated
			// again later if the PO/SL details change them.
			this.ApplyDefaultValueIfNotSet("PhaseGroup", pendChangeOrder["PhaseGroup"]?.Value<int>(), transaction);
			ValidateProperty("Phase");
			ValidateProperty("CostType");

			var subType = pendChangeOrder["SubType"]?.Value<string>();
			var poType = pendChangeOrder["POType"]?.Value<string>();

			var posl = entryObject.SelectToken("POSLTypeDetails");
			if (posl != null)
			{
				// && binds tighter than ||, so the PO/SL details apply when SubType is "Y" with an
				// SL type, or when POType is "Y" with a PO type. In any other case the
				// POSLTypeDetails block is skipped entirely.
				if (subType != null && subType.Equals("Y") && poslType != null && poslType.Equals("SL")
					|| poType != null && poType.Equals("Y") && poslType != null && poslType.Equals("PO"))
				{
					var poslItemToken = posl.SelectToken("POSLItem");
					// An object-valued POSLItem is removed from posl so it is not assigned as a
					// property value. Its mode and SLItem are still read from poslItemToken below.
					if (poslItemToken.Type == JTokenType.Object)
					{
						poslItemToken.Parent.Remove();
					}

					this.SetFormPropertiesAndActivateFromJToken(posl, transaction);

					if (GetProperty("Vendor").Value?.ToString() == null)
					{
						throw new ActionErrorException("Vendor", "When Subtype or POType value is Y, Vendor should be provided.");
					}

					// VendorGroup falls back to the pending change order's DefaultVendorGroup when
					// VendorGroup is absent.
					this.ApplyDefaultValueIfNotSet("VendorGroup", pendChangeOrder["VendorGroup"]?.Value<int?>() ?? pendChangeOrder["DefaultVendorGroup"]?.Value<int>(), transaction);
					ValidateProperty("Phase");
					ValidateProperty("CostType");

					if (poslType.Equals("SL"))
					{
						var mode = (EstimateModes)Enum.Parse(typeof(EstimateModes), poslItemToken.SelectToken("mode")?.ToString() ?? "unkown");

						switch (mode)
						{
							// For an existing SL item, both modes take the item number directly
							// from SLItem.
							case EstimateModes.existingNonInterfacedSLItem:
							case EstimateModes.existingInterfacedSLItem:
								this.SetFormPropertyAndActivate("POSLItem", poslItemToken.SelectToken("SLItem")?.ToString(), transaction);
								ActivateFormProperties(new[] { "PurchaseUM" });

								break;
							// For a new item, the procedure fills POSLItem with the next item
							// number. The property is then marked as set, with
							// ShouldValidationOverrideValue turned off so later validation does
							// not replace the generated number.
							case EstimateModes.createNewNonInterfacedSLItemWithNextSLItemNumber:

								var validationProcedure = new ValidationProcedure("vspPMGetNextSLPOMOItem",
									"-1,'SL',264,-266",
									transaction
								);

								validationProcedure.ExecuteValidation(ActiveRecord);

								var pmsl = GetProperty("POSLItem");
								pmsl.IsSet = true;
								pmsl.ShouldValidationOverrideValue = false;
								ActivateFormProperties(new[] { "POSLItem", "PurchaseUM" });

								break;
						}

						ValidateProperty("CreateSL");
						ValidateProperty("Subcontract");

						// A SubCO value adds the SubCO check, and SubCOSeq defaults to the
						// PCOItemSeqOut property.
						if (GetProperty("SubCO").Value != null)
						{
							ActivateFormProperties(new[] { "SubCO" });
							ValidateProperty("SubCO");
							this.ApplyDefaultValueIfNotSet("SubCOSeq", GetProperty(PCOItemSeqOut), transaction);
							ValidateProperty("SubCOSeq");
						}

						if (GetProperty("POSLItem").Value != null)
						{
							ValidateProperty("POSLItem");

							// When the interfaced mode is requested but the form reports the item
							// as not interfaced, the item must already exist in SLIT for this
							// company, subcontract and item number, or the request is rejected.
							// SLCo is taken from the PMCo property.
							if (mode == EstimateModes.existingInterfacedSLItem
								&& GetProperty(ItemInterfacedYN).Value.ToString() == "N"
								&& !transaction.Connection.ExecuteScalar<bool>(@"
								SELECT CASE WHEN EXISTS (SELECT 1 FROM SLIT WITH(NOLOCK) WHERE SLCo = @SLCo AND SL = @SL AND SLItem = @SLItem) THEN 1 ELSE 0 END",
									new
									{
										SLCo = GetProperty("PMCo").GetValue<int>(),
										SL = GetProperty("Subcontract").Value.ToString(),
										SLItem = GetProperty("POSLItem").GetValue<int>()
									},
									transaction
									)
								)
							{
								throw new ActionErrorException("POSLItem", $"Interfaced POSLItem mode used, SL Item is not interfaced.");
							}
						}
					}

					if (poslType.Equals("PO"))
					{
						ValidateProperty("PO");
						ValidateProperty("POSLItem");
						ActivateFormProperties(new[] { "PurchaseUM", "PurchaseUnitCost" });

						// A POCONum value adds the POCONum check, and POCONumSeq defaults to the
						// PCOItemSeqOut property.
						if (GetProperty("POCONum").Value != null)
						{
							ActivateFormProperties(new[] { "POCONum" });
							ValidateProperty("POCONum");
							this.ApplyDefaultValueIfNotSet("POCONumSeq", GetProperty(PCOItemSeqOut), transaction);
							ValidateProperty("POCONumSeq");
						}
					}
				}
			}

			// UM and PurchaseUM default to the JcchUM property. The flags and purchase figures get
			// fixed defaults.
			this.ApplyDefaultValueIfNotSet("UM", GetProperty(JcchUM), transaction);
			this.ApplyDefaultValueIfNotSet("PurchaseUM", GetProperty(JcchUM), transaction);
			this.ApplyDefaultValueIfNotSet("SendYN", "N", transaction);
			this.ApplyDefaultValueIfNotSet("CreateSL", "N", transaction);
			this.ApplyDefaultValueIfNotSet("ECM", "E", transaction);
			this.ApplyDefaultValueIfNotSet("PurchaseUnits", 0, transaction);
			this.ApplyDefaultValueIfNotSet("PurchaseUnitCost", 0, transaction);
		}

		/// <summary>
		/// Recomputes the estimate figures from the current property values and writes all six
		/// back. When TrackHours is "N", the hours and hour cost are zeroed. Only pricing method
		/// "U" keeps units and unit cost; any other method zeroes them. Example with "U", UM "EA",
		/// EstUnits 10, EstCost 500, UnitCost 0 and EstHours 20: UnitCost becomes 50, EstCost
		/// becomes 10×50=500, and UnitHours becomes 2.
		/// </summary>
		private void CalculateEstimate(string pricingMethod, IDbTransaction transaction)
		{
			decimal GetDecimal(string fieldName)
			{
				if (GetProperty(fieldName).Value == null) { return 0; }

				return decimal.Parse(GetProperty(fieldName).Value.ToString());
			}

			var estimatedUnits = GetDecimal("EstUnits");
			var estimatedCost = GetDecimal("EstCost");
			var estimatedHours = GetDecimal("EstHours");
			var hourCost = GetDecimal("HourCost");
			var trackHours = GetProperty(TrackHours).Value?.ToString() ?? "N";
			var newUnitHours = 0m;
			var newUnitCost = GetDecimal("UnitCost");

			if (trackHours == "N")
			{
				hourCost = 0;
				estimatedHours = 0;
			}

			if (pricingMethod == "U")
			{
				var purchaseUMProperty = GetProperty("PurchaseUM").Value;
				// A lump-sum ("LS") purchase UM forces the purchase units and the purchase unit
				// cost to 0.
				if (purchaseUMProperty != null && purchaseUMProperty.ToString() == "LS")
				{
					this.SetFormPropertyAndActivate("PurchaseUnits", 0, transaction);
					this.SetFormPropertyAndActivate("PurchaseUnitCost", 0, transaction);
				}

				var umProperty = GetProperty("UM").Value;
				if (umProperty != null && umProperty.ToString() == "LS")
				{
					newUnitCost = 0;
					estimatedUnits = 0;
				}

				// The unit cost is derived only when none was given, for example 500 / 10 = 50.
				if (estimatedUnits > 0 && estimatedCost > 0 && newUnitCost == 0)
				{
					newUnitCost = estimatedCost / estimatedUnits;
				}
			}
			else
			{
				newUnitCost = 0;
				estimatedUnits = 0;
			}

			if (estimatedUnits > 0 && newUnitCost > 0)
			{
				estimatedCost = estimatedUnits * newUnitCost;

				if (estimatedHours > 0)
				{
					newUnitHours = estimatedHours / estimatedUnits;
				}
			}
			else if (estimatedHours > 0 && hourCost > 0)
			{
				estimatedCost = estimatedHours * hourCost;

				if (estimatedUnits > 0)
				{
					newUnitHours = estimatedHours / estimatedUnits;
					newUnitCost = hourCost * newUnitHours;
				}
			}

			this.SetFormPropertyAndActivate("EstCost", estimatedCost, transaction);
			this.SetFormPropertyAndActivate("EstHours", estimatedHours, transaction);
			this.SetFormPropertyAndActivate("EstUnits", estimatedUnits, transaction);
			this.SetFormPropertyAndActivate("HourCost", hourCost, transaction);
			this.SetFormPropertyAndActivate("UnitCost", newUnitCost, transaction);
			this.SetFormPropertyAndActivate("UnitHours", newUnitHours, transaction);
		}

		/// <summary>
		/// Uses __key.KeyID when it is supplied. Otherwise it resolves the estimate by its full
		/// natural key, with PhaseGroup taken from the company parameters rather than from the
		/// entry. A KeyNotFoundException is thrown when no estimate matches or its KeyID is 0.
		/// </summary>
		private long GetOriginalPcoLineEstimate(JToken estimatePurchaseDetail, IDbTransaction transaction)
		{
			var keyId = estimatePurchaseDetail["__key"]?["KeyID"]?.Value<long>();

			if (keyId == null)
			{
				var pmCoProperties = new CompanyParameterData().GetPMCoPropertiesByCompany
					(
						estimatePurchaseDetail["__key"]["PMCo"].Value<int>(),
						transaction
					);

				var pendChangeOrderLineEstimate = PcoLineEstimateData.GetPCOLineEstimate(
					new PcoLineEstimateKey
					{
						PMCo = estimatePurchaseDetail["__key"]["PMCo"].Value<int>(),
						Project = estimatePurchaseDetail["__key"]["Project"].Value<string>(),
						PCOType = estimatePurchaseDetail["__key"]["PCOType"].Value<string>(),
						PCO = estimatePurchaseDetail["__key"]["PCO"].Value<string>(),
						PCOItem = estimatePurchaseDetail["__key"]["PCOItem"].Value<string>(),
						PhaseGroup = pmCoProperties["PhaseGroup"].Value<int>(),
						Phase = estimatePurchaseDetail["__key"]["Phase"].Value<string>(),
						CostType = estimatePurchaseDetail["__key"]["CostType"].Value<int>()
					},
					transaction
				);

				if (pendChangeOrderLineEstimate == null) { throw new KeyNotFoundException(); }

				keyId = pendChangeOrderLineEstimate?["KeyID"]?.Value<long>();

				if (keyId == null || keyId == 0) { throw new KeyNotFoundException(); }
			}

			return (long)keyId;
		}

		/// <summary>
		/// Loads the "PMPCOSItemsDetail" form definition keyed by "PMCo". The overrides map three
		/// integer property identifiers to the names Project, PCOType and PCO.
		/// </summary>
		public static EstimateFormHandler CreateForm(IDbTransaction transaction)
		{
			return FormFactory.LoadForm<EstimateFormHandler>
							(
								"PMPCOSItemsDetail",
								transaction,
								"PMCo",
								formPropertyOverrides: new Dictionary<int, string>
								{
									{ Project, "Project" },
									{ 250, "PCOType" },
									{ 251, "PCO" },
								}
							);
		}
	}
}
