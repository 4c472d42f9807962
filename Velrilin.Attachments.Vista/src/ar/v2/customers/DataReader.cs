/*
 * Reads AR customer rows from the ARCM table as JSON objects, either every customer in the
 * configured customer groups or a single customer by group and number. Both queries pass the same
 * column table from GetOperations, so rows from the bulk read and the single lookup come back in
 * the same shape. GetViewpointObjects is an iterator, so its query runs only when the caller
 * starts enumerating, and rows are handed out one at a time.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Linq;

namespace Velrilin.Attachments.Vista.ar.v2.customers
{
	public class DataReader : DataReaderBase
	{
		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
		{
		}

		protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
		{
			// Each group is wrapped in InClauseValue, the form in which the list is passed for the
			// @CustGroup_List parameter inside the IN clause.
			var customerGroups = companyConfigSquashed.CustomerGroups
				.Select(v => new DbConnectionExtensions.InClauseValue { Value = v })
				.ToList();

			// Because this method yields, the connection stays open until the caller finishes or
			// disposes the enumeration, at which point the using block closes it.
			using (var conn = GetOpenConnection())
			{
				var ar = conn.QueryForJObjectWithCustomFields(@"
						SELECT * 
						FROM ARCM WITH (NOLOCK) 
						WHERE CustGroup in (@CustGroup_List)
						ORDER BY CustGroup, Customer",
						new Dictionary<string, object>
						{
							{"@CustGroup_List", customerGroups}
						},
						propertyOperations: GetOperations(),
						timeout: 60);

				foreach (var arcm in ar)
				{
					yield return arcm;
				}
			}
		}

		/// <summary>
		/// Returns the first matching row, or null when no row matches. AddCustomerHandler calls it
		/// to read back a customer it has just saved.
		/// </summary>
		public JObject GetCustomer(int custGroup, long customer)
		{
			using (var conn = GetOpenConnection())
			{
				var ar = conn.QueryForJObjectWithCustomFields(@"
						SELECT * 
						FROM ARCM WITH (NOLOCK) 
						WHERE CustGroup = @custGroup AND Customer = @customer
						ORDER BY CustGroup, Customer",
						new Dictionary<string, object>
						{
							{ "@custGroup", custGroup },
							{ "@customer", customer }
						},
						propertyOperations: GetOperations(),
						timeout: 60);

				return ar.FirstOrDefault();
			}
		}

		/// <summary>
		/// A new dictionary is built on each call. It is keyed by ARCM column name, and each listed
		/// column is passed through JPropertyExtensions.TrimTrailingWhiteSpace.
		/// </summary>
		private static Dictionary<string, Func<JProperty, JProperty>> GetOperations()
		{
			return new Dictionary<string, Func<JProperty, JProperty>>
			{
				["Name"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["SortName"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["Phone"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["Fax"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["EMail"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["URL"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["Contact"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["ContactExt"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["Address"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["City"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["State"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["Zip"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["Address2"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["BillAddress"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["BillCity"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["BillState"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["BillZip"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["BillAddress2"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["PayTerms"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["TaxCode"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["BillFreq"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["ABN"] = JPropertyExtensions.TrimTrailingWhiteSpace,
				["ACN"] = JPropertyExtensions.TrimTrailingWhiteSpace
			};
		}
	}
}
