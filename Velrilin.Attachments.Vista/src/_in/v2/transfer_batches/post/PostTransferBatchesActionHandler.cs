/*
 * Validates and posts one transfer batch as a queued action. The batch is looked up from the
 * action input. Validation and posting run in one transaction that is committed only when both
 * succeed, and the batch is then read again to return an upsert cache change. Every failure,
 * including thrown exceptions, becomes a failed outcome rather than escaping the handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.shared;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista._in.v2.transfer_batches.post
{
	public class PostTransferBatchesActionHandler : PostActionHandlerBase
	{
        private readonly string _companyName = "inco"; //dealing with json serialization conversion, easier to treat as a constant
		/// <summary>
		/// Empty strings go to the base, and this handler passes the source and table to GetBatch
		/// and BatchOperations itself.
		/// </summary>
		public PostTransferBatchesActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
			: base(systemConfig, logger, organizationContext, "", "", "", "")
		{}

		public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			try
			{
				using (var connection = GetOpenConnection())
				{
					var actionInput = JObject.Parse(actionInstance.InputJson);
					var batch = await GetBatch(actionInput, connection, "IN Trnsfr ");
					// A missing batch fails with code Not Found, carrying the parsed input as
					// error details, before any transaction is opened.
					if (batch == null)
					{
						const string message = "No records for provided key found in Vista DB";
						var inputAsDictionary = actionInput.ToObject<Dictionary<string, dynamic>>();
						Logger.Error(message);
						return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
						{
							Code = "Not Found",
							Errors = { new ActionError
							{
								Text = message,
								Details = inputAsDictionary
							}}
						});
					}
                    // Returning early on a validate or post failure disposes the transaction
                    // without Commit, which rolls back the SqlClient work done so far.
                    using (var transaction = connection.BeginTransaction())
                    {
                        var batchOperations = new BatchOperations(transaction, "IN Trnsfr ", "INTB", Logger);
                        var validateResult = await batchOperations.ValidateBatchAsync(batch.KeyId, _companyName);
						if (!validateResult.Successful)
						{
							var message = $"Error validating batch: {validateResult.ErrorMessage}";
							Logger.Error(message);
							return GetFailedOutcome(message);
						}
                        var postResult = await batchOperations.PostBatchAsync(batch.KeyId);
						if (!postResult.Successful)
						{
							var message = $"Error Posting Batch: {postResult.ErrorMessage}";
							Logger.Error(message);
							return GetFailedOutcome(message);
						}

                        // The commit happens before the cache read, so the reread batch reflects
                        // the posted state.
                        transaction.Commit();

						object jsonReturnObject = new
                        {
                            ReturnValue = true
                        };

                        var caches = await GetCacheChanges(actionInput, connection);
                        return QueuedActionHandlerOutcome.Successful(jsonReturnObject, caches);
                    }
				}
			}
			catch (Exception exception)
			{
				// Exceptions from parsing, lookups, batch operations or the cache read all end
				// here and return their message as a failed outcome.
				Logger.Error(exception.Message, exception);
				return Failed(exception.Message);
			}
		}
		/// <summary>
		/// Validation and posting failures use code Bad Request, and details stay null unless a
		/// caller supplies them.
		/// </summary>
		private QueuedActionHandlerOutcome GetFailedOutcome(string message, Dictionary<string,dynamic> details = null)
		{
			return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
			{
				Code = "Bad Request",
				Errors = { new ActionError
				{
					Text = message,
					Details = details
				}}
			});
		}
		/// <summary>
		/// The cache entry key is built from the reread batch's KeyId, so KeyId 42 gives keyid/42
		/// under in/2/data/transfer_batches.
		/// </summary>
		async Task<Dictionary<string, List<CacheChange>>> GetCacheChanges(JObject input, SqlConnection conn)
        {
            var updatedBatch = await GetBatch(input, conn, "IN Trnsfr ");
            return new Dictionary<string, List<CacheChange>>()
            {
                {
                "in/2/data/transfer_batches",
                new List<CacheChange>()
                {
                    new CacheChange()
                    {
                    Data = JObject.FromObject(updatedBatch),
                    Key = $"keyid/{updatedBatch.KeyId}",
                    Operation = "upsert"
                    }
                }
                }
            };
        }
	}
}
