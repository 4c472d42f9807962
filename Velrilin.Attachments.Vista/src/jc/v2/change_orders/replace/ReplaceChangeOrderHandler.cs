/*
 * Replaces a change order in one transaction. The header is resolved from __key, and its detail,
 * item and header rows are deleted. A new change order is then added with the same JCCo, Job and
 * ACO, and the old KeyID is deleted from the object cache. Commit happens only after the add
 * succeeds and the cache call returns a success status. Any other return or exception leaves the
 * transaction uncommitted, and disposing it rolls back the deletes.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ActionProcessorUtil;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.jc.v2.change_orders.add;
using Velrilin.Attachments.Vista.jc.v2.change_orders._Model;
using Dapper;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.replace
{
	public class ReplaceChangeOrderHandler : ActionHandlerBase
	{
		private readonly AddChangeOrderHandler _addChangeOrderHandler;
		private readonly IHttpClientFactory _httpClientFactory;

		public ReplaceChangeOrderHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext, IHttpClientFactory httpClientFactory) : base(systemConfig, logger, organizationContext)
		{
			_addChangeOrderHandler = new AddChangeOrderHandler(systemConfig, logger, organizationContext);
			_httpClientFactory = httpClientFactory;
		}

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			// Every exception, from parsing to the cache call, is logged and turned into an
			// 'Unexpected Error' failure.
			try
			{
				using (var conn = GetOpenConnection())
				using (var transaction = conn.BeginTransaction())
				{
					var changeOrderJObject = JObject.Parse(actionInstance.InputJson);

					var completeKey = await GetChangeOrderKey(changeOrderJObject["__key"], transaction);
					if (completeKey == null)
					{
						return ActionFailed("No records for provided key found in Vista DB", "", "Not Found");
					}

					// 1. Delete existing Change Order
					await DeleteChangeOrder(completeKey, transaction);

					// 2. Create new Change Order with same key

					var result = await AddChangeOrder(transaction, changeOrderJObject, completeKey);

					// A failed add returns its own outcome without committing, so the deleted rows
					// come back when the transaction is disposed.
					if (result.Type != QueuedActionHandlerOutcomeType.Successful)
					{
						return result;
					}

					var httpClient = _httpClientFactory.CreateClient("AppNetwork");
					var dataObjectPath = new DataObjectPath("vista/jc/2/change_orders");

					// The cache entry removed is the old KeyID from the lookup; for KeyID 42 the
					// path is 'keyid/42'.
					var operations = new List<SyncOperation> { new SyncOperation("delete", $"keyid/{completeKey.KeyID}", null) };
					var cacheResponse = await UpsertToDataCache(httpClient, dataObjectPath, operations, OperationOrigin.PartnerApp);

					// The cache delete is sent before Commit, so a failure here also undoes the
					// database replace.
					if (!cacheResponse.IsSuccessStatusCode)
					{
						var errorMessage = $"Fail to Delete Object from cache. KeyID: {completeKey.KeyID}";
						Logger.Error(errorMessage, null);
						return ActionFailed(errorMessage, "", "Unexpected Error");
					}

					transaction.Commit();
					return result;
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex.Message, ex);
				return ActionFailed(ex.Message, "", "Unexpected Error");
			}
		}

		private async Task<QueuedActionHandlerOutcome> AddChangeOrder(SqlTransaction transaction,
			JObject changeOrderJObject, ChangeOrderNaturalKey completeKey)
        {
            // Overwriting company, job and ACO with the resolved values makes the new record reuse
            // the old natural key, even when __key held only a KeyID.
            changeOrderJObject["JCCo"] = completeKey.JCCo;
            changeOrderJObject["Job"] = completeKey.Job;
            changeOrderJObject["ACO"] = completeKey.ACO;

            // The add runs on the same transaction, so it sees the deletions and shares their
            // commit or rollback.
            return await _addChangeOrderHandler.HandleQueuedActionAsync(changeOrderJObject, transaction);
		}

		private async Task<ChangeOrderNaturalKey> GetChangeOrderKey(JToken keyJson, SqlTransaction transaction)
        {
            // A KeyID of 0 means the natural key is used; otherwise only KeyID is matched. The
            // deserialised key object serves directly as the query parameters, and no match
            // returns null.
            var key = keyJson.ToObject<ChangeOrderNaturalKey>();

            if (key.KeyID == 0)
            {
                return await transaction.Connection.QueryFirstOrDefaultAsync<ChangeOrderNaturalKey>(
                    @"SELECT JCCo, Job, ACO, KeyID FROM JCOH WITH(NOLOCK) WHERE JCCo = @JCCo AND Job = @Job AND ACO = @ACO",
                    key, transaction: transaction);
            }

            return await transaction.Connection.QueryFirstOrDefaultAsync<ChangeOrderNaturalKey>(
                @"SELECT JCCo, Job, ACO, KeyID FROM JCOH WITH(NOLOCK) WHERE KeyID = @KeyID",
                key, transaction: transaction);
        }

		private async Task DeleteChangeOrder(ChangeOrderNaturalKey completeKey, SqlTransaction transaction)
		{
            // Rows are deleted in the order JCOD, JCOI, JCOH, so line phases and items of the
            // change order go before its header. All three deletes match JCCo, Job and ACO
            // exactly.
            await transaction.Connection.ExecuteScalarAsync(
                @"DELETE FROM JCOD WHERE JCCo = @JCCo AND Job = @Job AND ACO = @ACO",
                completeKey, transaction: transaction);
            await transaction.Connection.ExecuteScalarAsync(
                @"DELETE FROM JCOI WHERE JCCo = @JCCo AND Job = @Job AND ACO = @ACO",
                completeKey, transaction: transaction);
            await transaction.Connection.ExecuteScalarAsync(
                @"DELETE FROM JCOH WHERE JCCo = @JCCo AND Job = @Job AND ACO = @ACO",
                completeKey, transaction: transaction);
        }
    }
}
