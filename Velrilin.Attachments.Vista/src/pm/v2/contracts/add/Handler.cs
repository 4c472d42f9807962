/*
 * Creates a contract record, and optionally its contract items, from a queued action's JSON input
 * inside one SQL transaction. The JCCM form is filled from the input plus defaults, validated and
 * saved. Then each ContractItems element becomes a record on a JCCI form, defaulting from values
 * read off the contract form. The commit happens only after both saves succeed. The committed
 * contract is then re-read by KeyID to build a cache upsert, and failures are logged and returned
 * as failed outcomes.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2._Models;

namespace Velrilin.Attachments.Vista.pm.v2.contracts.add
{
	public class Handler : ActionHandlerBase
	{
		/// <summary>
		/// Numeric field codes used to read values back from the contract form by code rather than
		/// by name.
		/// </summary>
		private const int COMPANY_FIELD_CODE = -1;
		private const int CONTRACT_FIELD_CODE = 0;
		private const int DEPARTMENT_FIELD_CODE = 20;
		private const int CUSTOMER_FIELD_CODE = 30;
		private const int PAYTERMS_FIELD_CODE = 40;
		private const int RETAINPCT_FIELD_CODE = 50;
		private const int TAXCODE_FIELD_CODE = 60;
		private const int BILLTYPE = 160;

		public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
		{ }

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			var inputJson = JObject.Parse(actionInstance.InputJson);
			var company = inputJson.Value<int>("JCCo");

			try
			{
				// Disposing an uncommitted SqlTransaction rolls it back, so every early Failed
				// return below discards both the contract insert and any item inserts.
				using (var connection = GetOpenConnection())
				using (var transaction = connection.BeginTransaction())
				{
					var form = FormFactory.LoadForm<Form>("JCCM", transaction);
					form.Add(transaction, company);
					form.SetFormPropertiesAndActivateFromJToken(inputJson, transaction);
					form.ActivateFormProperties(new[]
					                            {
						                            "TaxGroup",
						                            "DefaultBillType",
						                            "CustGroup"
					                            });

					// Each default applies only when the input left the field unset, so input
					// values win. StartMonth defaults to day 1 of the current local month, so a
					// run on day 17 gives day 1 of that month.
					form.ApplyDefaultValueIfNotSet("ContractStatus", 1, transaction);
					form.ApplyDefaultValueIfNotSet("StartMonth", new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), transaction);
					form.ApplyDefaultValueIfNotSet("MaxRetgOpt", "N", transaction);
					form.ApplyDefaultValueIfNotSet("OriginalDays", "0", transaction);
					form.ApplyDefaultValueIfNotSet("RetainagePCT", "0", transaction);
					form.ApplyDefaultValueIfNotSet("SIMetric", "N", transaction);
					form.ApplyDefaultValueIfNotSet("TaxInterface", "N", transaction);

					// Custom fields and the JBInfo object are applied after the defaults, so any
					// field they carry is set last.
					if (inputJson.SelectToken("__custom_fields") != null)
					{
						form.SetFormPropertiesAndActivateFromJToken(inputJson.SelectToken("__custom_fields"), transaction);
					}

					if (inputJson.SelectToken("JBInfo") != null)
					{
						form.SetFormPropertiesAndActivateFromJToken(inputJson.SelectToken("JBInfo"), transaction);
					}

					try
					{
						// A SqlException from validation through commit is caught just below with
						// its message. Any other exception reaches the outer catch, which returns
						// the same error shape.
						form.ValidateActiveRecord();

						// Header values are captured before saving so that each item can default
						// its department, tax code, retainage and bill type from the contract. A
						// null retainage becomes 0 instead of failing the decimal read.
						var itemDefaults = JObject.FromObject(new
						                                      {
							                                      Company = form.PropValue<int>(COMPANY_FIELD_CODE),
							                                      Contract = form.PropValue<string>(CONTRACT_FIELD_CODE),
							                                      Department = form.PropValue<string>(DEPARTMENT_FIELD_CODE),
							                                      TaxCode = form.PropValue<string>(TAXCODE_FIELD_CODE),
							                                      RetainPCT = form.GetProperty(RETAINPCT_FIELD_CODE).Value != null ? form.PropValue<decimal>(RETAINPCT_FIELD_CODE) : 0m,
							                                      BillType = form.PropValue<string>(BILLTYPE)
						                                      });

						// In the Save tuple, Item1 flags success, Item2 holds the saved rows and
						// Item3 holds the errors.
						var saveResult = form.Save(transaction);
						if (!saveResult.Item1)
							return QueuedActionHandlerOutcome.Failed(saveResult.Item3.ConvertToActionErrorResponse());

						// Items are handled only when ContractItems exists and is non-empty. They
						// all share one JCCI form and one Save, so a single failing item fails the
						// whole contract.
						if (inputJson.SelectToken("ContractItems") != null && inputJson.Value<JArray>("ContractItems").Count > 0)
						{
							var itemForm = FormFactory.LoadForm<Form>("JCCI", transaction);
							AddContractItemsToForm(itemForm, inputJson, itemDefaults, transaction);

							var itemSaveResult = itemForm.Save(transaction);
							if (!itemSaveResult.Item1)
								return QueuedActionHandlerOutcome.Failed(itemSaveResult.Item3.ConvertToActionErrorResponse());
						}

						var savedRecord = saveResult.Item2.First();
						// The commit must come before the cache read, because that read goes
						// through a separate reader and connection rather than this transaction.
						transaction.Commit();

						var keyIds = new
						             {
							             JCCo = savedRecord["JCCo"],
							             Contract = savedRecord["Contract"],
							             KeyID = savedRecord["KeyID"]
						             };

						// KeyID is cast to long for the lookup, and the cache key is built as
						// keyid/<KeyID>; for example, KeyID 42 gives keyid/42.
						var contract = GetCacheChanges((long)keyIds.KeyID);
						var cacheChanges = new Dictionary<string, List<CacheChange>>
						                   {
							                   {
								                   "jc/2/data/contracts",
								                   new List<CacheChange>
								                   {
									                   new CacheChange
									                   {
										                   Data = JObject.FromObject(contract),
										                   Key = $"keyid/{keyIds.KeyID}",
										                   Operation = "upsert"
									                   }
								                   }
							                   }
						                   };

						return QueuedActionHandlerOutcome.Successful(keyIds, cacheChanges);
					}
					catch (SqlException e)
					{
						Logger.Error(e.Message, e);
						return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
						{
							Code = "Unexpected Error",
							Errors = new List<ActionError>
							{
								new ActionError {Text = e.Message}
							}
						});
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error(e.Message, e);
				return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
				{
					Code = "Unexpected Error",
					Errors = new List<ActionError>
					{
						new ActionError {Text = e.Message}
					}
				});
			}
		}

		/// <summary>
		/// Re-reads the contract by KeyID through the contracts data reader. A missing record is
		/// only logged as a warning, and null is returned.
		/// </summary>
		private JObject GetCacheChanges(long keyId)
		{
			var dataReader = new jc.v2.contracts.DataReader(SystemConfig, Logger);
			var viewpointObject = dataReader.GetViewpointObject(new ContractsKey { KeyID = keyId });
			if (viewpointObject == null)
				Logger.Warn($"Could not find Contract record. KeyId: {keyId}");
			return viewpointObject;
		}

		/// <summary>
		/// Appends one record per ContractItems element to the same form. Any field an item leaves
		/// unset falls back to the header values held in itemDefaults.
		/// </summary>
		private void AddContractItemsToForm(Form form, JObject contractInput, JObject itemDefaults, IDbTransaction transaction)
		{
			var contractItems = contractInput.Value<JArray>("ContractItems");
			foreach (var itemToken in contractItems)
			{
				// The item number is the element's 1-based position. For example, the third
				// element gets Item 3 and, if it has no description, "Item 3". Both apply only
				// when the item supplies no value.
				var item = contractItems.IndexOf(itemToken) + 1;

				form.Add(transaction, itemDefaults.Value<int>("Company"));
				form.ActivateFormProperties(new[]
				                            {
					                            "TaxGroup",
					                            "BillGroup"
				                            });
				form.SetFormPropertiesAndActivateFromJToken(itemToken, transaction);
				
				// JCCo and Contract are forced from the header after the item's own values are
				// applied, so every item is tied to the saved contract.
				form.SetFormPropertyAndActivate("JCCo", itemDefaults.Value<int>("Company"), transaction);
				form.SetFormPropertyAndActivate("Contract", itemDefaults.Value<string>("Contract"), transaction);
				
				form.ApplyDefaultValueIfNotSet("Item", item, transaction);
				form.ApplyDefaultValueIfNotSet("Description", $"Item {item}", transaction);
				form.ApplyDefaultValueIfNotSet("Department", itemDefaults.Value<string>("Department"), transaction);
				form.ApplyDefaultValueIfNotSet("TaxCode", itemDefaults.Value<string>("TaxCode"), transaction);
				form.ApplyDefaultValueIfNotSet("RetainPCT", itemDefaults.Value<decimal>("RetainPCT"), transaction);
				form.ApplyDefaultValueIfNotSet("BillType", itemDefaults.Value<string>("BillType"), transaction);
				form.ApplyDefaultValueIfNotSet("StartMonth", new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), transaction);
				form.ApplyDefaultValueIfNotSet("InitSubs", "N", transaction);

				// SIRegion is read from the contract input, not the item. Without it, the item's
				// SICode is cleared. With it, and with an SICode present, the JCSI unit of measure
				// becomes the UM default.
				if (contractInput.Value<object>("SIRegion") == null)
				{
					form.SetFormPropertyAndActivate("SICode", null, transaction);
				}
				else if (form.PropValue<object>("SICode") != null)
				{
					var um = GetUMFromSI(contractInput.Value<string>("SIRegion"), form.PropValue<string>("SICode"), transaction);
					form.ApplyDefaultValueIfNotSet("UM", um, transaction);
				}
				// The comparison is case-sensitive. Any bill type other than B or P, including
				// none, forces InitAsZero to N over the item's value. For B or P, N is only a
				// default.
				if (!string.Equals(form.PropValue<string>("BillType"), "B") && !string.Equals(form.PropValue<string>("BillType"), "P"))
				{
					form.SetFormPropertyAndActivate("InitAsZero", "N", transaction);
				}
				
				form.ApplyDefaultValueIfNotSet("InitAsZero", "N", transaction);

				if (itemToken.SelectToken("__custom_fields") != null)
				{
					form.SetFormPropertiesAndActivateFromJToken(itemToken.SelectToken("__custom_fields"), transaction);
				}
			}
		}
		
		/// <summary>
		/// Returns the UM for the region and code, or an empty string when no JCSI row matches. A
		/// matching row with a null UM yields null, and more than one matching row throws.
		/// </summary>
		private string GetUMFromSI(string siRegion, string siCode, IDbTransaction tran)
		{
			dynamic umFromSI = tran.Connection.QuerySingleOrDefault<dynamic>("SELECT UM FROM JCSI with(NOLOCK) where SIRegion = @siRegion and SICode = @siCode",
			                                                                 new { siRegion, siCode }, tran, commandTimeout: 300);
			if (umFromSI == null)
				return string.Empty;
			return umFromSI.UM?.ToString();
		}
	}
}
