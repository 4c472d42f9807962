/*
 * Creates a payroll employee row in bPREH, plus any additional direct deposit rows, inside one SQL
 * transaction, then returns the stored record for the cache. The input JSON is read twice. As a
 * typed PrEmployee it is used for validation and supplies the deposit list. As a JObject stripped
 * of its nested arrays and filtered to real bPREH columns, it supplies the insert parameters.
 * Before the employee insert, a callback adds a "~N" suffix to SortName when similar names already
 * exist in the company.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json.Linq;
using Dapper;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Core;
using System.Collections.Generic;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrEmployeeActionHandler
{
	public class CreateEmployeeActionHandler : ActionHandlerBase
	{
		public CreateEmployeeActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
		{
		}

		/// <summary>
		/// Any exception is logged and returned as a failed outcome carrying its message; an
		/// uncommitted transaction is rolled back when its using block disposes it.
		/// </summary>
		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				JObject crInput = JObject.Parse(actionInstance.InputJson);
				// The nested arrays are removed from crInput so they never reach the bPREH insert,
				// while prEmp is parsed from the untouched JSON and still holds the deposit list.
				if (crInput["AdditionalDirectDeposits"] != null) crInput["AdditionalDirectDeposits"].Parent.Remove();
				if (crInput["Craft-Classes"] != null) crInput["Craft-Classes"].Parent.Remove();
				PrEmployee prEmp = JObject.Parse(actionInstance.InputJson).ToObject<PrEmployee>();

				// A true result from ValidateRecordAsync means the record failed, so the method
				// stops before opening a connection.
				if (await ValidateRecordAsync(prEmp, new PrEmployeeDownloadValidator(new PrEmployeeDatabaseValidator(this.DatabaseMutator)))) { return GetFailedOutcome("Validation failed during creation of employee object in Viewpoint"); }

				using (SqlConnection conn = this.DatabaseMutator.GetOpenConnection())
				using (SqlTransaction trans = conn.BeginTransaction())
				{
					// Column names match case-insensitively, and input keys with no bPREH column
					// are left out of the insert.
					HashSet<string> employeeColumns = GetTableColumns(conn, trans, "bPREH");
					Dictionary<string, object> insertDict = crInput.ToObject<Dictionary<string, object>>()
						.Where(p => employeeColumns.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);
					prEmp.KeyId = await this.DatabaseMutator.Insert(prEmp, insertDict, GetBeforeQueryExecute(), conn, trans);
					if (prEmp.KeyId == 0)
					{
						trans.Rollback();
						return GetFailedOutcome("Error while inserting employee object in Viewpoint");
					}

					if (prEmp.AdditionalDirectDeposits != null)
					{
						foreach (var directDeposit in prEmp.AdditionalDirectDeposits)
						{
							if (await ValidateRecordAsync(directDeposit, new AdditionalDirectDepositsDownloadValidator(new AdditionalDirectDepositsDatabaseValidator(this.DatabaseMutator)))) { trans.Rollback(); return GetFailedOutcome("Validation failed during creation of additional Direct Deposit object in Viewpoint");  }
							// Each deposit is inserted with all of its serialized properties and
							// no SortName callback; one failed validation or a zero key rolls back
							// the employee as well.
							if (await this.DatabaseMutator.Insert(directDeposit, JObject.FromObject(directDeposit).ToObject<Dictionary<string, object>>(), beforeQueryExecute: null, connection: conn, transaction: trans) == 0)
							{
								trans.Rollback();
								return GetFailedOutcome("Error while inserting additional direct deposit in Viewpoint");
							}
						}
					}

					trans.Commit();
				}

				// Cache changes are built after commit so that the separate connection in
				// GetCacheChanges sees the new rows.
				return prEmp.KeyId != 0 ? QueuedActionHandlerOutcome.Successful(new { KeyId = 1, KeyIdValue = prEmp.KeyId, PRCo = prEmp.PrCo, Employee = prEmp.Employee }, GetCacheChanges(actionInstance, prEmp)) : GetFailedOutcome("Error during creation of Employee object in Viewpoint");
			}
			catch (Exception ex)
			{
				this.Logger.Error(ex.Message, ex, null);
				return GetFailedOutcome(ex.Message);
			}
		}

		/// <summary>
		/// The first result set from EmployeeDataReader must hold exactly one employee, or Single
		/// throws; the second supplies its direct deposits. The result maps the
		/// "Code/Version/data/UrlPart" path to a one-element array holding an insert operation.
		/// </summary>
		private object GetCacheChanges(ActionInstance actionInstance, Velrilin.Attachments.Vista.ActionProcessor.Model.PrEmployee prEmployee)
		{
			Velrilin.Attachments.Vista.CacheWriter.Models.PR.Employee item;
			using (var amsConnection = DatabaseMutator.GetOpenConnection())
			using (var query = amsConnection.QueryMultiple(EmployeeDataReader.GetSqlString(amsConnection, null, prEmployee.KeyId), new { RecordIds = prEmployee.KeyId }))
			{
				var employees = query.Read<Velrilin.Attachments.Vista.CacheWriter.Models.PR.Employee>();
				var directDeposits = query.Read<Velrilin.Attachments.Vista.CacheWriter.Models.PR.DirectDeposit>();
				item = employees.Single();
				item.AdditionalDirectDeposits = directDeposits;
			}

			var op = new { operation = "insert", item };
			var changes = new
			{
				operations = new[] {
					op
				}
			};

			string urlPart = string.Format("{0}/{1}/data/{2}", 
				actionInstance.DataObjectAction.DataObject.SystemInterface.Code,
				actionInstance.DataObjectAction.DataObject.SystemInterface.Version, 
				actionInstance.DataObjectAction.DataObject.UrlPart
			);

			return new Dictionary<string, object>() { { urlPart, JArray.FromObject(changes.operations) } };
		}

		private QueuedActionHandlerOutcome GetFailedOutcome(string errorMessage)
		{
			return QueuedActionHandlerOutcome.Failed(new { error = new { message = errorMessage + " : " + this.ErrorText } });
		}

		/// <summary>
		/// OBJECT_ID yields NULL for an unknown table, so the set comes back empty and every input
		/// key is filtered out.
		/// </summary>
		private static HashSet<string> GetTableColumns(SqlConnection conn, SqlTransaction trans, string tableName)
		{
			return new HashSet<string>(
				conn.Query<string>("SELECT name FROM sys.columns WHERE object_id = OBJECT_ID(@tableName)", new { tableName = "dbo." + tableName }, trans),
				StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The callback needs SortName and PRCo in the parameter dictionary and replaces SortName
		/// in place.
		/// </summary>
		private Action<ViewpointDatabaseMutator, Dictionary<string, object>> GetBeforeQueryExecute()
		{
			return (mutator, parameters) =>
			{
				string sortName;

				string ss = (parameters["SortName"].ToString().Length >= 15) ? parameters["SortName"].ToString().Substring(0, 15) : parameters["SortName"].ToString();
				using (SqlConnection conn = this.DatabaseMutator.GetOpenConnection())
				{
					// The LIKE prefix is the first 11 characters, so any name sharing them counts
					// as a clash even if the rest differs.
					string sortKeyToRetrieveSql = ((ss.Length > 11) ? ss.Substring(0, 11) : ss) + "%";
					List<string> l = conn.Query<string>(@"
									SELECT SortName
									FROM dbo.bPREH with (nolock)
									WHERE SortName LIKE @sortKeySql
									AND PRCo = @company
								", new { sortKeySql = sortKeyToRetrieveSql, company = parameters["PRCo"] }).ToList();

					if (l.Any())
					{
						int max = 0;
						if (l.Any(e => e.Contains("~")))
						{
							List<short> shortsInList = new List<short>();

							// Only names split into exactly two parts by "~" are counted; text
							// after the "~" that is not a short makes Convert.ToInt16 throw.
							foreach (string existingSortName in l.Where(e => e.Contains("~")))
							{
								string[] names = existingSortName.Split("~".ToCharArray());
								if (names.Length == 2)
								{
									shortsInList.Add(Convert.ToInt16(names[1]));
								}
							}
							max = shortsInList.Any() ? (shortsInList.OrderByDescending(i => i).FirstOrDefault()) : 0;
						}
						// If matches exist but none has a suffix, max stays 0 and the suffix is
						// "~1".
						var nextSuffix = max + 1;
						string append = string.Format("{0}{1}", "~", nextSuffix);

						// Example: ss "SMITHJOHNATHANX" (15 chars) with an existing
						// "SMITHJOHNAT~3" gives "~4" and a length of 17, so 2 characters are cut,
						// giving "SMITHJOHNATHA~4". A short ss such as "SMITH" simply becomes
						// "SMITH~1".
						if (ss.Length > 11)
						{
							var newValueLength = ss.Length + append.Length;
							var shouldBeRemovedCount = Math.Max(0, newValueLength - 15);
							sortName = ss.Substring(0, ss.Length - shouldBeRemovedCount) + append;
						}
						else { sortName = ss + append; }
					}
					else
					{
						sortName = ss;
					}
				}

				parameters["SortName"] = sortName;
			};
		}
	}
}
