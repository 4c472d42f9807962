/*
 * Creates and updates approved change order estimate lines through a "PMACOSItemsDetail" form, all
 * inside the caller's transaction. Add starts a new record, fills its key, entry values and
 * defaults. Change loads an existing record found by KeyID or by natural key. Both then read the
 * cost type's hour tracking flag, derive missing cost figures, and call Save. Save validates the
 * figures, saves the form and then runs bspPMJCCHAddUpdate for the saved key. Failures are raised
 * as ActionErrorException or KeyNotFoundException.
 */
using FluentValidation;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2.original_estimates._DataAccess;
using Velrilin.Attachments.Vista.jc.v2.cost_types._DataAccess;
using Velrilin.Attachments.Vista.jc.v2.job_phases._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Validation;
using Velrilin.Attachments.Vista.pm.v2.company_parameters._DataAccess;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form
{
	public class EstimateFormDataHandler
	{
		/// <summary>
		/// Checks the cost figures in ValidateCosts before each form save.
		/// </summary>
		private readonly IValidator<EstimateCostsValidationModel> _estimateCostsValidator;

		public EstimateFormDataHandler()
		{
			_estimateCostsValidator = new EstimateCostsValidator();
		}

		/// <summary>
		/// A null input adds nothing. One form is created and reused for every item, and Add starts
		/// a new record on it for each item. The keys that Add returns are discarded.
		/// </summary>
		public void AddMany(JToken estimatesPurchaseDetails, IDbTransaction transaction)
		{
			if (estimatesPurchaseDetails != null)
			{
				var form = CreateForm(transaction);

				foreach (var estimatPurchaseDetail in estimatesPurchaseDetails)
				{
					Add(form, estimatPurchaseDetail, transaction);
				}
			}
		}

		/// <summary>
		/// The order matters. Entry values are loaded before defaults, so defaults only fill what
		/// the entry left unset. The hour tracking flag must be known before CalculateEstimate,
		/// which zeroes hour figures when it is false.
		/// </summary>
		public AcoEstimateKey Add(Form form, JToken entryObject, IDbTransaction transaction)
		{
			form.Add(transaction);
			form.ActivateFormProperties(new[] { "PMCo", "Project", "ACO", "ACOItem", "PhaseGroup", "SendYN" });

			FormNaturalKeyUtils.SetNaturalKeyProperties(form, entryObject, transaction);

			var naturalKey = GetNaturalKey(entryObject);

			LoadFormValuesFromEntryObject(form, entryObject, transaction, naturalKey);

			SetDefaultValues(transaction, form, naturalKey);

			var trackHours = GetTrackHoursFlagFromCostType(naturalKey.PhaseGroup, naturalKey.CostType, transaction);

			CalculateEstimate(form, trackHours, transaction);

			// Runs after SetDefaultValues, so the "N" default for SendYN is replaced and a new
			// line is always saved with "Y".
			form.SetProperty("SendYN", "Y", transaction);
			var updatedNaturalKey = Save(form, entryObject, trackHours, transaction);

			// Add the created phasegroup to the entry object if it was not sent.
			entryObject["PhaseGroup"] = naturalKey.PhaseGroup;

			return updatedNaturalKey;
		}

		/// <summary>
		/// Only the exact string "Y" counts as tracking hours. A missing or null TrackHours value
		/// gives false.
		/// </summary>
		private bool GetTrackHoursFlagFromCostType(int phaseGroup, int costType, IDbTransaction transaction)
		{
			var costTypeData = new CostTypeData();
			var costType_ = costTypeData.GetCostTypeByNaturalKey(phaseGroup, costType, transaction);
			var trackHoursFlag = costType_["TrackHours"]?.Value<string>();
			
			return trackHoursFlag == "Y";
		}

		/// <summary>
		/// The natural key comes from the stored record, not the entry. Phase group and cost type
		/// for the hour tracking lookup are therefore the saved ones. Unlike Add, no defaults are
		/// applied and SendYN is left as stored.
		/// </summary>
		public AcoEstimateKey Change(Form form, JObject entryObject, IDbTransaction transaction)
		{
			var (acoItemEstimateKeyId, originalAcoLineEstimate) = GetOriginalAcoLineEstimate(entryObject,
				transaction);

			form.Load(acoItemEstimateKeyId, transaction);
			
			form.ActivateFormProperties(new[] { "PMCo", "Project", "ACO", "ACOItem", "PhaseGroup" });

			var naturalKey = GetNaturalKey(originalAcoLineEstimate);

			LoadFormValuesFromEntryObject(form, entryObject, transaction, naturalKey);

			var trackHours = GetTrackHoursFlagFromCostType(naturalKey.PhaseGroup, naturalKey.CostType, transaction);
			
			CalculateEstimate(form, trackHours, transaction);

			return Save(form, entryObject, trackHours, transaction);
		}

		/// <summary>
		/// Needs a "__key" object on the entry. A KeyID there is used directly. Otherwise the
		/// record is looked up by six natural key fields, and a missing record or a KeyID of 0
		/// raises KeyNotFoundException("KeyID").
		/// </summary>
		private (long AcoItemEstimateKeyId, JObject OriginalAcoLineEstimate) GetOriginalAcoLineEstimate(JToken estimatePurchaseDetail,IDbTransaction transaction)
		{
			JObject originalAcoLineEstimate;
			
			long? acoItemEstimateKeyId = null;
			if (estimatePurchaseDetail["__key"]["KeyID"] != null)
			{
				
				acoItemEstimateKeyId = estimatePurchaseDetail["__key"]["KeyID"].Value<long>();
				originalAcoLineEstimate =
					EstimateDetailsDataAccess.QueryByKeyID(acoItemEstimateKeyId.Value, transaction);
			}
			else
			{
				originalAcoLineEstimate = EstimateDetailsDataAccess
							.QueryByNaturalKey(new AcoLineEstimateKey
							{
								PMCo = estimatePurchaseDetail["__key"]["PMCo"].Value<int>(),
								Project = estimatePurchaseDetail["__key"]["Project"].Value<string>(),
								ACO = estimatePurchaseDetail["__key"]["ACO"].Value<string>(),
								ACOItem = estimatePurchaseDetail["__key"]["ACOItem"].Value<string>(),
								Phase = estimatePurchaseDetail["__key"]["Phase"].Value<string>(),
								CostType = estimatePurchaseDetail["__key"]["CostType"].Value<int>()
							}, transaction);
				acoItemEstimateKeyId = originalAcoLineEstimate?["KeyID"]?.Value<long>();
				if (!acoItemEstimateKeyId.HasValue || acoItemEstimateKeyId == 0)
				{
					throw new KeyNotFoundException("KeyID");
				}
			}

			return ( acoItemEstimateKeyId.Value, originalAcoLineEstimate);
		}
		
		/// <summary>
		/// Costs are validated before the form is saved, so invalid figures never reach the
		/// database. UM is read before the save so it can be passed to the stored procedure.
		/// </summary>
		private AcoEstimateKey Save(Form form, JToken entryObject, bool trackHours, IDbTransaction transaction)
		{
			ValidateCosts(form, trackHours);
			
			var um = form.GetProperty("UM").Value.ToString();
			var (isValid, updatedRecords, validationResults) = form.Save(transaction);

			if (!isValid)
			{
				throw new ActionErrorException(validationResults.ConvertToActionErrorResponse());
			}

			// Returning only key properties
			var updatedRecord = updatedRecords.SingleOrDefault();

			// The key is rebuilt from the saved record by parsing each value's string form, so it
			// reflects values filled in during the save, such as KeyID.
			var updatedNaturalKey = new AcoEstimateKey
			{
				PMCo = int.Parse(updatedRecord["PMCo"].ToString()),
				Project = updatedRecord["Project"].ToString(),
				ACO = updatedRecord["ACO"].ToString(),
				ACOItem = updatedRecord["ACOItem"].ToString(),
				CostType = int.Parse(updatedRecord["CostType"].ToString()),
				PhaseGroup = int.Parse(updatedRecord["PhaseGroup"].ToString()),
				Phase = updatedRecord["Phase"].ToString(),
				KeyID = long.Parse(updatedRecord["KeyID"].ToString())
			};

			// Runs after the save inside the same transaction, so the procedure works against the
			// line just written.
			RunJobPhaseOriginalEstimateProcedure(transaction, updatedNaturalKey, um, entryObject);
			
			return updatedNaturalKey;
		}

		/// <summary>
		/// Falls back in order: the entry's "__BillFlagJCCH", then the original estimate's
		/// "Billflag", then "C". For example, with neither present the result is "C".
		/// </summary>
		private static string GetBillFlag(JToken entryObject, JObject originalEstimate)
		{
			return entryObject["__BillFlagJCCH"]?.Value<string>() ??
			       originalEstimate?["Billflag"]?.Value<string>() ?? "C";
		}

		/// <summary>
		/// Same fallback order as GetBillFlag: "__ActiveJCCH", then "ActiveYN", then "Y".
		/// </summary>
		private static string GetActiveJCCH(JToken entryObject, JObject originalEstimate)
		{
			return entryObject["__ActiveJCCH"]?.Value<string>() ??
			       originalEstimate?["ActiveYN"]?.Value<string>() ?? "Y";
		}

		private static JObject GetOriginalEstimate(AcoEstimateKey naturalKey,
			IDbTransaction transaction)
		{
			var originalEstimateData = new OriginalEstimateData();
			return originalEstimateData.GetOriginalEstimate(
				naturalKey.PMCo.ToString(), naturalKey.Project, naturalKey.PhaseGroup,
				naturalKey.Phase, naturalKey.CostType, transaction);
		}

		/// <summary>
		/// Gathers the procedure's inputs from three places. Flags come from the original estimate
		/// and default to "N" when absent. The phase description comes from the job phase, and the
		/// contract item from the line item. A non-zero return value is raised as an
		/// ActionErrorException on "Phase" with the procedure's message.
		/// </summary>
		private void RunJobPhaseOriginalEstimateProcedure(IDbTransaction transaction, AcoEstimateKey naturalKey,
			string um, JToken entryObject)
		{
			JObject originalEstimate = GetOriginalEstimate(naturalKey, transaction);
			var activeJCCH = GetActiveJCCH(entryObject, originalEstimate);
			var billFlag = GetBillFlag(entryObject, originalEstimate);
			
			var itemUnitFlag = originalEstimate?["ItemUnitFlag"]?.ToString() ?? "N";
			var phaseUnitFlag = originalEstimate?["PhaseUnitFlag"]?.ToString() ?? "N";
			
			var buyOutYN = originalEstimate?["BuyOutYN"]?.ToString() ?? "N";

			var jobPhaseData = new JobPhaseData();
			var jobPhase = jobPhaseData.GetJobPhase(naturalKey.PMCo, naturalKey.Project, naturalKey.PhaseGroup,
				naturalKey.Phase, transaction);

			var phaseDescription = jobPhase?["Description"]?.Value<string>();
			
			var lineItem = LineItemsDataAccess.QueryByNaturaKey(naturalKey, transaction);
			var contractItem = lineItem["ContractItem"]?.Value<string>();

			var result = StoredProcedures.bspPMJCCHAddUpdate(naturalKey.PMCo, naturalKey.Project, naturalKey.PhaseGroup,
				naturalKey.Phase, naturalKey.CostType, contractItem, phaseDescription, um, activeJCCH,
				billFlag, itemUnitFlag, phaseUnitFlag, buyOutYN, transaction.Connection, transaction);
			var (returnValue, errorMessage) = result;
			if (returnValue != 0)
			{
				throw new ActionErrorException("Phase", errorMessage);
			}
		}

		/// <summary>
		/// Values are applied in order: the entry, then "BudgetTypeDetails", then "__custom_fields"
		/// (only when it is a JSON object). A later source overwrites a property set by an earlier
		/// one.
		/// </summary>
		private void LoadFormValuesFromEntryObject(Form form, JToken entryObject, IDbTransaction transaction,
			AcoEstimateKey naturalKey)
		{
			var companyParameterData = new CompanyParameterData();

			var pmCo =
				companyParameterData.GetPMCoPropertiesByCompany(naturalKey.PMCo, transaction);
			// A PhaseGroup missing from the entry reads as 0 through GetValueOrDefault. It is then
			// replaced by the company's PhaseGroup, which SetDefaultValues later applies to the
			// form.
			if (naturalKey.PhaseGroup == 0)
			{
				naturalKey.PhaseGroup = pmCo["PhaseGroup"].Value<int>();
			}

			form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);

			// Internal company estimate
			if (entryObject["BudgetTypeDetails"] != null)
			{
				form.SetFormPropertiesAndActivateFromJToken(entryObject["BudgetTypeDetails"], transaction);
			}

			var customFields = entryObject["__custom_fields"];

			if (customFields is JObject)
			{
				form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
			}

			// Workaround so that we do not change project
			// Form project when loading also sets a back fill for the project fill called SetProjectPropert.
			// Since we are going to have to to do some custom handling when the user changes the projects in the ACO header form
			// Then we want to block this behaviour
			form.SetFormPropertyAndActivate("Project", naturalKey.Project, transaction);
		}

		/// <summary>
		/// Null form values count as 0. The derived figures are written back to the form, but
		/// EstUnits is not.
		/// </summary>
		private void CalculateEstimate(Form form, bool trackHours, IDbTransaction transaction)
		{
			decimal GetDecimal(string fieldName)
			{
				if (form.GetProperty(fieldName).Value == null)
				{
					return 0M;
				}

				return decimal.Parse(form.GetProperty(fieldName).Value.ToString());
			}

			var estUnits = GetDecimal("EstUnits");
			var estCost = GetDecimal("EstCost");
			var estHours = GetDecimal("EstHours");
			var hourCost = GetDecimal("HourCost");
			decimal unitHours = 0;
			var unitCost = GetDecimal("UnitCost");

			// Without hour tracking, hour cost and hours are zeroed, so they cannot feed EstCost
			// or UnitHours below.
			if (!trackHours)
			{
				hourCost = 0;
				estHours = 0;
			}

			// UnitCost is derived before EstCost, so a unit cost is only derived from a cost the
			// entry supplied. For example, EstCost 1000 and EstUnits 40 give UnitCost 25.
			if (unitCost == 0 && estCost > 0 && estUnits > 0)
			{
				unitCost = estCost / estUnits;
			}

			if (estCost == 0)
			{
				// Hours take priority over units. For example, with EstCost 0, HourCost 50 and
				// EstHours 10 give EstCost 500, even when unit figures are also present.
				if (hourCost > 0 && estHours > 0)
				{
					estCost = hourCost * estHours;
				}
				else if (unitCost > 0 && estUnits > 0)
				{
					estCost = unitCost * estUnits;
				}
			}

			// For example, EstHours 10 and EstUnits 40 give UnitHours 0.25. With no positive
			// units, UnitHours stays 0, which avoids a division by zero.
			if (estUnits > 0)
			{
				unitHours = estHours / estUnits;
			}

			form.SetFormPropertyAndActivate("HourCost", hourCost, transaction);
			form.SetFormPropertyAndActivate("EstHours", estHours, transaction);
			form.SetFormPropertyAndActivate("UnitCost", unitCost, transaction);
			form.SetFormPropertyAndActivate("EstCost", estCost, transaction);
			form.SetFormPropertyAndActivate("UnitHours", unitHours, transaction);
		}

		/// <summary>
		/// Only unset properties receive these values. PhaseGroup is applied first because the UM
		/// lookup reads it back from the form.
		/// </summary>
		private void SetDefaultValues(IDbTransaction transaction, Form form,
			AcoEstimateKey naturalKey)
		{
			form.ApplyDefaultValueIfNotSet("PhaseGroup", naturalKey.PhaseGroup, transaction);
			// Looks up the original estimate using the form's current PMCo, Project, PhaseGroup,
			// Phase and CostType values. Those must be set before this runs. Without an estimate
			// or a UM on it, "LS" is used.
			form.ApplyDefaultValueIfNotSet("UM",
				() => 
				{
					var originalEstimateData = new OriginalEstimateData();

					var originalEstimate = originalEstimateData.GetOriginalEstimate(
						form.GetProperty("PMCo").Value.ToString(),
						form.GetProperty("Project").Value.ToString(),
						int.Parse(form.GetProperty("PhaseGroup").Value.ToString()),
						form.GetProperty("Phase").Value.ToString(),
						int.Parse(form.GetProperty("CostType").Value.ToString()), transaction);

					return originalEstimate?["UM"]?.Value<string>() ?? "LS";
				}, transaction);
			
			form.ApplyDefaultValueIfNotSet("ECM", "E", transaction);

			form.ApplyDefaultValueIfNotSet("SendYN", "N", transaction);
		}

		/// <summary>
		/// A null value is parsed as "0". Every validator error is raised together in one
		/// ActionErrorException.
		/// </summary>
		private void ValidateCosts(Form form, bool trackHours)
		{
			decimal GetDecimal(string fieldName) =>
				decimal.Parse(form.GetProperty(fieldName).Value?.ToString() ?? "0");

			var validationModel = new EstimateCostsValidationModel
			{
				TrackHours = trackHours,
				EstCost = GetDecimal("EstCost"),
				HourCost = GetDecimal("HourCost"),
				EstHours = GetDecimal("EstHours"),
				UnitCost = GetDecimal("UnitCost"),
				EstUnits = GetDecimal("EstUnits"),
				UnitHours = GetDecimal("UnitHours"),
				UM = form.GetProperty("UM").Value?.ToString()
			};

			var result = _estimateCostsValidator.Validate(validationModel);

			if (!result.IsValid)
			{
				throw new ActionErrorException(result.Errors);
			}
		}

		/// <summary>
		/// Fields absent from the entry get their type default, 0 for numbers and null for strings.
		/// </summary>
		private static AcoEstimateKey GetNaturalKey(JToken entryObject)
		{
			return new AcoEstimateKey
			{
				PMCo = GetValueOrDefault<int>("PMCo", entryObject),
				Project = GetValueOrDefault<string>("Project", entryObject),
				ACO = GetValueOrDefault<string>("ACO", entryObject),
				ACOItem = GetValueOrDefault<string>("ACOItem", entryObject),
				PhaseGroup = GetValueOrDefault<int>("PhaseGroup", entryObject),
				Phase = GetValueOrDefault<string>("Phase", entryObject),
				CostType = GetValueOrDefault<int>("CostType", entryObject)
			};
		}

		public Form CreateForm(IDbTransaction transaction) => FormFactory.LoadForm<Form>("PMACOSItemsDetail", transaction, "PMCo");

		/// <summary>
		/// Only an absent property gives the default. A present value is converted with
		/// Value&lt;T&gt;.
		/// </summary>
		private static T GetValueOrDefault<T>(string propertyName, JToken entry)
		{
			if (entry[propertyName] == null)
			{
				return default;
			}

			return entry[propertyName].Value<T>();
		}
	}
}
