/*
 * Adds a subcontract batch entry: a header record in SLHB through an SLEntry form, followed by any
 * line items through an SLEntryItems form, all inside the caller's transaction.
 * BeforeBatchEntryAction fills the header from the input and adds defaults, then stores the
 * header's GLCo and TaxGroup on the instance. AfterBatchEntryAction runs once the header is saved
 * and copies those stored values into every line item, so both calls must happen in that order on
 * the same handler instance. GetCacheChanges rereads the saved entry by KeyID and reports it as
 * one upsert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.sl.v2.sl_batch_entries.@add
{
	public class Handler : BatchEntryAddHandlerBase
	{
		private readonly ILogger _logger;

		public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(
			systemConfig,
			logger,
			organizationContext,
			"SLHB",
			"sl/2/data/sl_batch_entries",
			"SLEntry")
		{
			_logger = logger;
		}

		/// <summary>
		/// Set from the header form in BeforeBatchEntryAction and copied into every line item;
		/// until that method runs they hold 0.
		/// </summary>
		private int TaxGroup { get; set; }
		private int GLCo { get; set; }

		protected override async System.Threading.Tasks.Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
		{
			var co = inputJObject.SelectToken("Co").Value<int>();
			var month = inputJObject.SelectToken("Mth").Value<DateTime>().ToString("yyyy-MM-dd HH:mm:ss");
			var batchId = inputJObject.SelectToken("BatchId").Value<int>();

			// Custom fields live in a nested __custom_fields object and are applied in a second
			// pass after the top-level fields.
			form.SetFormPropertiesAndActivateFromJToken(inputJObject, transaction);
			if (inputJObject.SelectToken("__custom_fields") != null)
			{
				form.SetFormPropertiesAndActivateFromJToken(inputJObject.SelectToken("__custom_fields"), transaction);
			}

			// Both values are set after the input has been applied, so they replace any
			// BatchTransType or BatchSeq the caller sent; "A" marks an add.
			form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
			var batchSequence = GetNextSequenceNumber(transaction);
			form.SetFormPropertyAndActivate("BatchSeq", batchSequence, transaction);

			// These defaults fill only properties that the input left unset.
			form.ApplyDefaultValueIfNotSet("Status", 0, transaction);
			form.ApplyDefaultValueIfNotSet("ApprovalRequired", "N", transaction);
			form.ApplyDefaultValueIfNotSet("MaxRetgOpt", "N", transaction);
			form.ApplyDefaultValueIfNotSet("MaxRetgPct", 0M, transaction);
			form.ApplyDefaultValueIfNotSet("MaxRetgAmt", 0M, transaction);
			form.ApplyDefaultValueIfNotSet("InclACOinMaxYN", "Y", transaction);
			form.ApplyDefaultValueIfNotSet("MaxRetgDistStyle", "C", transaction);
			form.ApplyDefaultValueIfNotSet("AUQualifiedForPBA", "N", transaction);

			form.ValidateProperty("JCCo");
			form.SetAllFormPropertiesToActive();

			// Both values are read after JCCo is validated and every property is activated, so
			// they reflect the form's state at that point.
			GLCo = form.PropValue<int>("GLCo");
			TaxGroup = form.PropValue<int>("TaxGroup");

			return await base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
		}

		protected override async System.Threading.Tasks.Task<BaseEventReturn> AfterBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, IDictionary<string, object> savedRecordSet, IDbTransaction transaction)
		{
			// The line items run after the header is saved because each item copies Co, BatchId,
			// BatchSeq, Mth, JCCo, Job, Vendor and OrigDate from the saved record. If the input
			// has no line items, only the header is saved.
			var lineItems = JArray.FromObject(inputJObject.SelectToken("LineItems") ?? new JArray());
			if (lineItems.Count == 0)
				return await base.AfterBatchEntryAction(batchEntryConfig, inputJObject, savedRecordSet, transaction);
			var lineItemResult = AddSubcontractLineItems(lineItems, savedRecordSet, transaction);
			// On a line item failure, the validation results become the returned errors and the
			// base after-action is skipped.
			if (!lineItemResult.Success)
			{
				return new BaseEventReturn
				{
					Success = false,
					Errors = lineItemResult.ValidationResults.ConvertToActionErrorResponse().Errors
				};
			}

			return await base.AfterBatchEntryAction(batchEntryConfig, inputJObject, savedRecordSet, transaction);
		}

		protected override Dictionary<string, List<CacheChange>> GetCacheChanges(int keyID, System.Data.IDbConnection conn)
		{
			// The entry is read again on a new reader rather than through the passed connection.
			var dataReader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());

			var slEntryCollection = dataReader.GetSlEntriesForKeyId(keyID);

			if (slEntryCollection == null)
				Logger.Warn($"Could not find Subcontract Batch Entry record for KeyId: {keyID}");

			var returnCache = new Dictionary<string, List<CacheChange>>();

			var slEntry = JObject.FromObject(slEntryCollection.FirstOrDefault());

			// One upsert is registered under the configured cache endpoint, keyed as
			// keyid/{keyID}, for example keyid/42.
			returnCache.Add(_BatchEntryConfig.CacheChangesEndpoint, new List<CacheChange>
			{
				new CacheChange
				{
					Data = slEntry,
					Key = $"keyid/{keyID}",
					Operation = "upsert"
				},
			});

			return returnCache;
		}

		/// <summary>
		/// Uses one SLEntryItems form for all items: each item becomes a new record, and Save runs
		/// once at the end for the whole set. Items are numbered from 1 in input order, so three
		/// items get SLItem 1, 2 and 3. Header keys are copied first, then the item's own fields,
		/// then defaults, retainage, tax and GL account.
		/// </summary>
		private (bool Success, IEnumerable<IDictionary<string, object>> Results, IEnumerable<ValidationResult> ValidationResults) AddSubcontractLineItems(
			JArray lineItems,
			IDictionary<string, object> slHeader,
			IDbTransaction transaction)
		{
			var slItemForm = FormFactory.LoadForm<Form>("SLEntryItems", transaction, "Co", default, default, default);
			var slItemNumber = 1;

			foreach (var lineItem in lineItems)
			{
				// The new record is opened for the header's company, whose value is parsed from
				// its string form.
				slItemForm.Add(transaction, int.Parse(slHeader["Co"].ToString()));
				slItemForm.ActivateFormProperties(new[] { "PhaseGroup", "GLAcct", "UM", "TaxCode", "TaxType", "TaxGroup", "OrigUnitCost", "VendorGroup", "TaxRate" });
				slItemForm.SetFormPropertyAndActivate("Co", slHeader["Co"], transaction);
				slItemForm.SetFormPropertyAndActivate("BatchId", slHeader["BatchId"], transaction);
				slItemForm.SetFormPropertyAndActivate("BatchSeq", slHeader["BatchSeq"], transaction);
				slItemForm.SetFormPropertyAndActivate("Mth", slHeader["Mth"], transaction);
				slItemForm.SetFormPropertyAndActivate("SLItem", slItemNumber, transaction);
				slItemForm.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
				slItemForm.SetFormPropertyAndActivate("JCCo", slHeader["JCCo"], transaction);
				slItemForm.SetFormPropertyAndActivate("Job", slHeader["Job"], transaction);
				slItemForm.SetProperty("Vendor", slHeader["Vendor"], transaction);
				slItemForm.SetProperty("TaxGroup", TaxGroup, transaction);
				slItemForm.SetFormPropertyAndActivate("GLCo", GLCo, transaction);

				if (!string.IsNullOrWhiteSpace(slHeader["OrigDate"].ToString()))
				{
					slItemForm.SetProperty("OrigDate", slHeader["OrigDate"], transaction);
				}

				slItemForm.ValidateProperty("Job");

				// The item's own fields are applied after the header copies, so a field given in
				// both takes the item's value.
				slItemForm.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);

				slItemForm.ApplyDefaultValueIfNotSet("ItemType", (int)SLItemType.Regular, transaction);
				slItemForm.ApplyDefaultValueIfNotSet("OrigUnitCost", 0M, transaction);
				slItemForm.ApplyDefaultValueIfNotSet("OrigUnits", 0M, transaction);
				slItemForm.ApplyDefaultValueIfNotSet("AddonPct", 0M, transaction);

				// The record is validated before the retainage and tax values below are derived
				// from it.
				slItemForm.ValidateActiveRecord();

				// A regular item with RetainPct 10 gets WCRetPct and SMRetPct 10 unless it sets
				// them itself; add-on items, or items without RetainPct, default both to 0.
				if (slItemForm.GetProperty("RetainPct").IsSet && slItemForm.GetProperty("RetainPct").Value != null && slItemForm.PropValue<int>("ItemType") != (int)SLItemType.AddOn)
				{
					slItemForm.ApplyDefaultValueIfNotSet("WCRetPct", slItemForm.GetProperty("RetainPct").Value, transaction);
					slItemForm.ApplyDefaultValueIfNotSet("SMRetPct", slItemForm.GetProperty("RetainPct").Value, transaction);
				}
				else
				{
					slItemForm.ApplyDefaultValueIfNotSet("WCRetPct", 0M, transaction);
					slItemForm.ApplyDefaultValueIfNotSet("SMRetPct", 0M, transaction);
				}

				if (lineItem.SelectToken("__custom_fields") != null)
				{
					slItemForm.SetFormPropertiesAndActivateFromJToken(lineItem.SelectToken("__custom_fields"), transaction);
				}

				// Only a top-level OrigCost in the item counts here; without one the cost is unit
				// cost times units, e.g. 12.50 × 8 = 100.00.
				if (lineItem.SelectToken("OrigCost") == null)
				{
					var lineCost = decimal.Parse(slItemForm.GetProperty("OrigUnitCost").Value.ToString()) * decimal.Parse(slItemForm.GetProperty("OrigUnits").Value.ToString());
					slItemForm.SetFormPropertyAndActivate("OrigCost", lineCost, transaction);
				}

				var country = slItemForm.GetProperty("Co_HQCO_Country").Value.ToString();

				// The else branch also runs when GSTAcctGroup is "Y" but a TaxCode is already set,
				// and in that case GSTRate and TaxRate are still forced to 0.
				if (slItemForm.GetProperty("GSTAcctGroup").Value.ToString() == "Y" && !slItemForm.GetProperty("TaxCode").IsSet)
				{
					slItemForm.SetFormPropertyAndActivate("TaxCode", slItemForm.GetProperty("HQCO_CGSTTaxCode").Value, transaction);
				}
				else
				{
					slItemForm.SetFormPropertyAndActivate("GSTRate", 0M, transaction);
					slItemForm.SetFormPropertyAndActivate("TaxRate", 0M, transaction);
					slItemForm.ApplyDefaultValueIfNotSet("TaxType", default(int?), transaction);
				}

				if (slItemForm.GetProperty("TaxCode").IsSet)
				{
					if (slItemForm.GetProperty("TaxType").Value == null || !slItemForm.GetProperty("TaxType").IsSet)
					{
						// With a tax code and no tax type, the type becomes 1 when the company
						// country is "US" and 3 otherwise.
						slItemForm.SetFormPropertyAndActivate("TaxType", country == "US" ? 1 : 3, transaction);
					}
				}

				// A null or non-numeric TaxType parses to 0, which selects the ordinary TaxGroup
				// below.
				int.TryParse(slItemForm.GetProperty("TaxType").Value?.ToString(), out var taxType);

				// Tax type 2 takes the group from GSTTaxGroup; any other type keeps TaxGroup.
				slItemForm.SetFormPropertyAndActivate("TaxGroup", taxType == 2 ? slItemForm.GetProperty("GSTTaxGroup").Value : slItemForm.GetProperty("TaxGroup").Value, transaction);
				slItemForm.ValidateProperty("TaxCode");

				// A null rate or cost counts as 0; a rate of 0.08 on an OrigCost of 100.00 gives
				// OrigTax 8.00.
				var taxRate = decimal.Parse(slItemForm.GetProperty("TaxRate").Value?.ToString() ?? "0");
				var origCost = decimal.Parse(slItemForm.GetProperty("OrigCost").Value?.ToString() ?? "0");
				slItemForm.SetFormPropertyAndActivate("OrigTax", taxRate * origCost, transaction);

				var glacctResult = GLAcctDefaultSet(slItemForm, transaction);

				// A blank result leaves any GLAcct that is already on the form unchanged.
				if (!string.IsNullOrWhiteSpace(glacctResult))
				{
					slItemForm.SetFormPropertyAndActivate("GLAcct", glacctResult, transaction);
				}

				slItemNumber++;
			}

			// The result carries the success flag, the saved rows and the validation results that
			// AfterBatchEntryAction turns into errors.
			return slItemForm.Save(transaction);
		}

		private static string GLAcctDefaultSet(Form lineForm, IDbTransaction transaction)
		{
			string glacctDefaultResult;
			if (string.IsNullOrWhiteSpace(lineForm.GetProperty("JCCo").Value?.ToString())
				|| string.IsNullOrWhiteSpace(lineForm.GetProperty("Job").Value?.ToString())
				|| string.IsNullOrWhiteSpace(lineForm.GetProperty("Phase").Value?.ToString())
				|| string.IsNullOrWhiteSpace(lineForm.GetProperty("CostType").Value?.ToString()))
			{
				glacctDefaultResult = "";
			}
			else
			{
				var parameters = new DynamicParameters();
				parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
				parameters.Add("@jcco", lineForm.GetProperty("JCCo").Value);
				parameters.Add("@job", lineForm.GetProperty("Job").Value);
				parameters.Add("@phasegroup", lineForm.GetProperty("PhaseGroup").Value);
				parameters.Add("@phase", lineForm.GetProperty("Phase").Value);
				parameters.Add("@costtype", lineForm.GetProperty("CostType").Value);
				parameters.Add("@override", "N");
				parameters.Add("@glacct", null, DbType.String, ParameterDirection.Output, 20);
				parameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 30);

				// Runs on the transaction's connection and inside that transaction, so the
				// procedure sees the uncommitted header.
				var _ = transaction.Connection.Execute("bspJCCAGlacctDflt", parameters, commandType: CommandType.StoredProcedure, transaction: transaction);
				glacctDefaultResult = parameters.Get<int>("@rcode") != 0 ? "" : parameters.Get<string>("@glacct");
			}

			return glacctDefaultResult;
		}
	}
}
