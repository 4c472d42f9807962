/*
 * Adds an AR customer through the ARCustomers form, all inside the caller's transaction. The
 * request fields and custom fields are copied onto the form, and then the customer number, sort
 * name and default flags are settled before saving. After a successful save, the new row is read
 * back with the customers DataReader. The handler returns the new keys together with a cache
 * insert for ar/2/data/customers. Validation and save failures come back as BadRequest or Failed
 * results rather than exceptions.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ar.v2.customers.add
{
	public class AddCustomerHandler : FormBasedActionHandler<CustomerAddActionSuccess>
	{
		/// <summary>
		/// This name is used for the request field, the form property and the column read back from
		/// the saved row.
		/// </summary>
		public const string CustomerCodeFormPropertyName = "Customer";

		public AddCustomerHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
		{
		}

		protected override async Task<FormResult<CustomerAddActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction trans,
			JObject customer)
		{
			// ARCo must be present in the request. A missing value makes the indexer return null,
			// and the ToObject call then throws.
			var company = customer["ARCo"].ToObject<int>();
			form.Add(trans, company);

			form.ActivateFormProperties(new[]
			{
				"CustGroup",
				"TaxGroup"
			});

			// custGroup drives the number range lookup, the next-code fallback and the final sort
			// name check below.
			var custGroup = form.PropValue<int>("CustGroup");

			var conn = trans.Connection;

			// The customer value is captured and removed before the bulk copy, so a range object
			// or raw number never reaches the form as-is. It is handled separately below.
			var customerValue = customer.SelectToken(CustomerCodeFormPropertyName);
			var customField = customer.SelectToken("__custom_fields");

			customer.Remove(CustomerCodeFormPropertyName);

			form.SetFormPropertiesAndActivateFromJToken(customer, trans);
			form.SetFormPropertiesAndActivateFromJToken(customField, trans);

			int? customerCodeFormValue;

			// A Customer value given as an object with "default" set to "default" only activates
			// the property and leaves the number to the fallback below. Any other object is read
			// as a range, a scalar is parsed as the number, and an absent value goes straight to
			// the fallback.
			if (customerValue is JObject jCustomerRange)
			{
				if (jCustomerRange["default"]?.ToString() == "default")
				{
					form.ActivateFormProperties(new[]
					{
						CustomerCodeFormPropertyName
					});
				}
				else
				{
					var customerRange = jCustomerRange.ToObject<CustomerNumberRange>();

					if (customerRange.RangeHigh.HasValue)
					{
						if (customerRange.RangeLow.HasValue)
						{
							// A range search runs only when both bounds are given. Example: low 0
							// and high 5 give candidates 1 to 5. If 1, 2 and 4 are used, 3 is set.
							// If high is below the clamped low, the count is 0 and the fallback
							// applies.
							var rangeLow = Math.Max(customerRange.RangeLow.Value, 1);
							var usedCustomerValues = StoredProcedures.GetCustomerCodesInRange(custGroup, rangeLow, customerRange.RangeHigh.Value, conn, trans);
							// If every number in the range is taken, FirstOrDefault gives 0, and
							// no number is set here so the next number from the group is used.
							var customerValueAvailable = Enumerable.Range(rangeLow, Math.Max(customerRange.RangeHigh.Value - rangeLow + 1, 0)).Except(usedCustomerValues).FirstOrDefault();
							if (customerValueAvailable != 0)
								form.SetFormPropertyAndActivate(CustomerCodeFormPropertyName, customerValueAvailable, trans);
						}
					}
				}
			}
			else if (customerValue is JValue jCustomerValue)
			{
				// int.Parse throws for text that is not a whole number, such as "12.5".
				customerCodeFormValue = int.Parse(jCustomerValue.Value.ToString());
				form.SetFormPropertyAndActivate(CustomerCodeFormPropertyName, customerCodeFormValue, trans);
			}

			// Runs whenever no earlier branch set a number, including the default and
			// exhausted-range cases.
			if (form.GetProperty(CustomerCodeFormPropertyName).IsSet == false)
			{
				customerCodeFormValue = StoredProcedures.GetNextCustomerCode(custGroup, conn, trans);
				form.SetFormPropertyAndActivate(CustomerCodeFormPropertyName, customerCodeFormValue, trans);
			}

			// A sort name is generated only when the request did not supply one.
			if (customer["SortName"] == null)
			{
				var sortName = CreateUniqueName(form, trans);
				form.SetFormPropertyAndActivate("SortName", sortName, trans);

				// If the generated name fails validation, it is retried cut to 15 characters. If
				// it still fails, the validation message is returned as a BadRequest.
				var validateSortNameProp = form.ValidateProperty("SortName");
				if (!validateSortNameProp.Item1)
				{
					sortName = sortName.Truncate(15);
					form.SetFormPropertyAndActivate("SortName", sortName, trans);
					validateSortNameProp = form.ValidateProperty("SortName");
					if (!validateSortNameProp.Item1)
						return BadRequest().WithError("SortName", validateSortNameProp.Item2);
				}

				// This check is limited to the customer group, while the suffix lookup in
				// CreateUniqueName searches ARCM across every group.
				if (DoesCustomerBySortNameExist(sortName.ToString(), custGroup, trans))
				{
					return BadRequest().WithError("SortName", "SortName could not be made unique.");
				}
			}

			// These defaults fill only properties the request left unset.
			form.ApplyDefaultValueIfNotSet("TempYN", "N", trans);
			form.ApplyDefaultValueIfNotSet("Status", "A", trans);
			form.ApplyDefaultValueIfNotSet("SelPurge", "N", trans);
			form.ApplyDefaultValueIfNotSet("StmntPrint", "Y", trans);
			form.ApplyDefaultValueIfNotSet("StmtType", "O", trans);
			form.ApplyDefaultValueIfNotSet("FCType", "N", trans);

			// Item1 is the success flag, Item2 holds the saved rows and Item3 holds the errors
			// converted for the failure response.
			var formSaveResult = form.Save(trans);
			if (!formSaveResult.Item1)
			{
				return Failed(formSaveResult.Item3.ConvertToActionErrorResponse());
			}

			// The first saved row supplies Customer, KeyID and CustGroup, each parsed as an int.
			var newARCMRow = formSaveResult.Item2.First();
			var newARCustomer = new CustomerAddActionSuccess
			{
				Customer = int.Parse(newARCMRow[CustomerCodeFormPropertyName].ToString()),
				KeyID = int.Parse(newARCMRow["KeyID"].ToString()),
				CustGroup = int.Parse(newARCMRow["CustGroup"].ToString())
			};


			// The row is read through the customers DataReader so the cache entry has the same
			// trimmed shape as the rows from the bulk read.
			var reader = new DataReader(SystemConfig, Logger);
			var newARCMJson = reader.GetCustomer(newARCustomer.CustGroup, newARCustomer.Customer);

			return Success(newARCustomer, new Dictionary<string, List<CacheChange>>
			{
				{
					"ar/2/data/customers", new List<CacheChange>
					{
						new CacheChange
						{
							// The cache entry is keyed by KeyID, and Data is null if the read-back
							// found no row.
							Data = newARCMJson,
							Key = $"keyid/{newARCustomer.KeyID}",
							Operation = "insert"
						}
					}
				}
			});
		}

		/// <summary>
		/// Builds the sort name from Name, upper-cased and cut to 15 characters, or from an empty
		/// string when Name is null. Only when validation reports that the name is "already used by
		/// customer" does it switch to a numbered name. Example: "ACME CONSTRUCTI" with existing
		/// "ACME CONSTRU-01" and "ACME CONSTRU-07" becomes "ACME CONSTRU-08".
		/// </summary>
		private string CreateUniqueName(Form form, IDbTransaction trans)
		{
			string truncatedSortName = form.GetProperty("Name").Value?.ToString().ToUpper().Truncate(15);
			var sortNameClean = truncatedSortName ?? "";
			form.SetFormPropertyAndActivate("SortName", sortNameClean, trans);

			var validateResult = form.ValidateProperty("SortName");

			if (validateResult.Item2.Contains("already used by customer"))
			{
				var query = trans.Connection.Query<string>(@"select SortName from ARCM (nolock) where SortName like @TrucatedSortName or SortName like @TrucatedSortName12",
					new
					{
						TrucatedSortName = $"%{sortNameClean}%",
						TrucatedSortName12 = $"%{sortNameClean.Truncate(12)}%"
					}, trans);

				// Names with no hyphen or with more than one hyphen are ignored.
				var existingNames = query.Select(sn => sn.Split('-')).Where(sn => sn.Length == 2).ToList();

				// A suffix that is not a number counts as 0, and with no matches the result is 0,
				// giving suffix 01.
				var indexed = existingNames.Any() ? existingNames.Select(sn => int.TryParse(sn[1], out var r) ? r : 0).Aggregate((max, cur) => cur >= max ? cur : max) : 0;
				// the sort name is limited to 15 characters, so a numbered suffix keeps it unique
				sortNameClean = $"{truncatedSortName.Truncate(12)}-{indexed + 1:d2}";
			}

			return sortNameClean;
		}

		/// <summary>
		/// Returns true when any ARCM row in the group already has this sort name. The query runs
		/// inside the transaction.
		/// </summary>
		private bool DoesCustomerBySortNameExist(string sortName, int customerGroup, IDbTransaction trans)
		{
			return trans.Connection.QuerySingle<bool>(
				"SELECT CASE WHEN EXISTS (SELECT NULL FROM ARCM WHERE SortName = @sortName AND CustGroup = @customerGroup) THEN 1 ELSE 0 END",
				new
				{
					sortName,
					customerGroup
				}, trans);
		}

		/// <summary>
		/// The ARCustomers form is loaded within the transaction with ARCo passed as its key
		/// argument.
		/// </summary>
		protected override Form CreateForm(IDbTransaction transaction)
		{
			return FormFactory.LoadForm<Form>("ARCustomers", transaction, "ARCo");
		}

		/// <summary>
		/// Each of the four nested request sections is handed to FlattenPropertyAndRemoveIfPresent
		/// before the form handling runs.
		/// </summary>
		protected override void BeforeFormHandle(JObject customer)
		{
			FlattenPropertyAndRemoveIfPresent(customer, "MailingAddress");
			FlattenPropertyAndRemoveIfPresent(customer, "BillingAddress");
			FlattenPropertyAndRemoveIfPresent(customer, "MaterialSales");
			FlattenPropertyAndRemoveIfPresent(customer, "CompanyContact");
		}
	}

	public class CustomerAddActionSuccess
	{
		public int CustGroup { get; set; }
		public int Customer { get; set; }
		public int KeyID { get; set; }
	}

	/// <summary>
	/// Each bound may be absent and then stays null, which skips the range search.
	/// </summary>
	public class CustomerNumberRange
	{
		[JsonProperty("range_high", NullValueHandling = NullValueHandling.Ignore)]
		public int? RangeHigh { get; set; }

		[JsonProperty("range_low", NullValueHandling = NullValueHandling.Ignore)]
		public int? RangeLow { get; set; }
	}
}
