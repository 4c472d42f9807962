/*
 * Applies a partial update to an existing bPREH employee and to any listed direct deposit rows
 * inside one SQL transaction, then returns the refreshed record for the cache. Only keys present
 * in the input JSON are copied onto the rows loaded from the database, so omitted fields keep
 * their stored values during validation. The UPDATE statements use the raw JSON keys, filtered to
 * real table columns, with KeyID as the match column. No exceptions are caught here, so they
 * propagate to the caller.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR;
using GnetLogger;
using Velrilin.Core;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PrEmployeeActionHandler
{
    public class UpdateEmployeeActionHandler : ActionHandlerBase
    {
        public UpdateEmployeeActionHandler(ViewpointActionProcessorServiceConfig actionProcessorServiceConfig, ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            JObject crInput = JObject.Parse(actionInstance.InputJson);
			PrEmployee prEmp = JObject.Parse(actionInstance.InputJson).ToObject<PrEmployee>();

			using (SqlConnection conn = this.DatabaseMutator.GetOpenConnection())
			using (SqlTransaction trans = conn.BeginTransaction())
			{
				// Single throws unless exactly one bPREH row has the given KeyID.
				var prEmps = await DatabaseMutator.Select<PrEmployee>("bPREH", new Dictionary<string, object>() { { "KeyID", prEmp.KeyId } }, conn, trans);
                var prEmpToUpdate = prEmps.Single();

				// Each top-level JSON key is looked up by reflection as a property name. When one
				// exists, it receives the value GetPropValue reads from the deserialized input;
				// keys with no such property are ignored.
				foreach (var item in crInput)
    			{
					var property = prEmpToUpdate.GetType().GetProperty(item.Key);
    				if (property != null) { property.SetValue(prEmpToUpdate, GetPropValue(prEmp, item.Key), null); }
				}

				// A true result means validation failed; returning here disposes the transaction
				// without a commit.
				if (await ValidateRecordAsync(prEmpToUpdate, new PrEmployeeDownloadValidator(new PrEmployeeDatabaseValidator(this.DatabaseMutator), true))) 
				{ 
					return QueuedActionHandlerOutcome.Failed(new { error = new { message = "Validation failed during updation (lite) of Employee object in Viewpoint : " + ErrorText } }); 
				}

				// With the nested arrays removed and keys filtered to bPREH columns, the UPDATE
				// touches only columns the caller sent.
				var updateJsonDict = crInput.ToObject<Dictionary<string, object>>();
				updateJsonDict.Remove("AdditionalDirectDeposits");
				updateJsonDict.Remove("Craft-Classes");
				HashSet<string> employeeColumns = GetTableColumns(conn, trans, "bPREH");
				updateJsonDict = updateJsonDict.Where(p => employeeColumns.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);

                // KeyID goes in the WHERE list and every other remaining key into the SET list.
                await DatabaseMutator.Update(
					prEmpToUpdate, updateJsonDict.Where(p => p.Key != "KeyID").Select(p => p.Key).ToList(), new List<string>() { "KeyID" }, updateJsonDict, beforeQueryExecute: null, transaction: trans, connection: conn);

				if (prEmp.AdditionalDirectDeposits != null)
				{
					HashSet<string> directDepositColumns = GetTableColumns(conn, trans, "bPRDD");
					foreach (var directDeposit in prEmp.AdditionalDirectDeposits)
					{
						DirectDeposit directDepositToUpdate = (await DatabaseMutator.Select<DirectDeposit>("bPRDD", new Dictionary<string, object>() { { "KeyID", directDeposit.KeyId } }, conn, trans)).Single();

						// The deposit's JSON object is matched on KeyID as text: model KeyId 42
						// matches JSON "KeyID": 42 through "42". Single throws if no object or
						// several objects match.
						JObject directDepositJObj = crInput["AdditionalDirectDeposits"].ToObject<JArray>().Children<JObject>()
							.Single(o => o["KeyID"] != null && o["KeyID"].ToString() == directDeposit.KeyId.ToString());

						foreach (var item in directDepositJObj)
						{
							var property = directDepositToUpdate.GetType().GetProperty(item.Key);
							if (property != null) { property.SetValue(directDepositToUpdate, GetPropValue(directDeposit, item.Key), null); }
						}

						// A failed deposit validation returns before commit, so the employee
						// update is discarded as well.
						if (await ValidateRecordAsync(directDepositToUpdate, new AdditionalDirectDepositsDownloadValidator(new AdditionalDirectDepositsDatabaseValidator(this.DatabaseMutator)))) { return QueuedActionHandlerOutcome.Failed(new { error = new { message = "Validation failed during updation direct deposit object in Viewpoint : " + this.ErrorText } }); }

						Dictionary<string, object> directDepositDict = directDepositJObj.ToObject<Dictionary<string, object>>()
							.Where(p => directDepositColumns.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value);

						// Parameters come from the deposit's own JSON keys filtered to bPRDD
						// columns, so only the fields that were sent are written.
						await conn.ExecuteAsync(DatabaseMutator.GetUpdateSqlQuery("bPRDD", directDepositDict.Keys.Where(k => k != "KeyID").ToList(), new List<string>() { "KeyID" }), directDepositDict, trans);
					}
				}

				trans.Commit();

				// KeyIdValue echoes the KeyID token exactly as it appears in the input JSON.
				return QueuedActionHandlerOutcome.Successful(new { KeyId = 1, KeyIdValue = crInput["KeyID"] }, GetCacheChanges(actionInstance, prEmpToUpdate));
			}
		}

		/// <summary>
		/// Runs after commit on its own connection and expects exactly one employee in the first
		/// result set. It emits an upsert whose changeSelector is "keyid/1234" for KeyId 1234.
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

			var op = new { operation = "upsert", changeSelector = string.Format("{0}/{1}", "keyid", prEmployee.KeyId), item };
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

		/// <summary>
		/// Names match case-insensitively; an unknown table yields an empty set, which drops every
		/// key.
		/// </summary>
		private static HashSet<string> GetTableColumns(SqlConnection conn, SqlTransaction trans, string tableName)
		{
			return new HashSet<string>(
				conn.Query<string>("SELECT name FROM sys.columns WHERE object_id = OBJECT_ID(@tableName)", new { tableName = "dbo." + tableName }, trans),
				StringComparer.OrdinalIgnoreCase);
		}
    }
}
