/*
 * Shared base for queued-action handlers that add document attachments. It writes a DmAttachment
 * inside one database transaction and downloads file content over HTTP. InsertDmAttachment opens a
 * connection and a transaction and validates the attachment type: first that the ID exists, then a
 * per-user check through a stored procedure. It then passes the record to
 * AttachmentRepository.WriteAttachment and commits only when that reports success. Failures at
 * every step come back as a Failed outcome with an error message. GetFileBytesFromUrl picks
 * between the Velrilin file API client and a plain GET, depending on the URL's host.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.dm.v2.attachments.add;
using Velrilin.Core.InterfaceSystem;
using GallaLix;

namespace Velrilin.Attachments.Vista.dm.v2.attachments
{
    public abstract class DmAttachmentAddHandlerBase :  ActionHandlerBase
    {
        /// <summary>
        /// Supplies the HTTP clients for both download paths.
        /// </summary>
        private IHttpClientFactory ClientFactory { get; }

        protected DmAttachmentAddHandlerBase(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IHttpClientFactory clientFactory
        ) : base(systemConfig, logger, organizationContext)
        {
            ClientFactory = clientFactory;
        }
        
        /// <summary>
        /// Subclasses turn their action input into a DmAttachment and pass it to
        /// InsertDmAttachment.
        /// </summary>
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken
        );

        /// <summary>
        /// Contains no await, so the work runs synchronously and the outcome is wrapped in the
        /// returned task.
        /// </summary>
        protected async Task<QueuedActionHandlerOutcome> InsertDmAttachment(DmAttachment attachment)
        {
            try
            {
                using (var conn = GetOpenConnection())
                using (var tran = conn.BeginTransaction())
                {
                    
                    // Validation uses the same connection and transaction as the later write.
                    var (validId, message) = ValidateAttachmentTypeId(attachment, tran);
                    if (!validId)
                    {
                        // Returns without committing, so disposing the uncommitted transaction
                        // rolls it back.
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            error = message
                        });
                    }
                    
                    var repo = new AttachmentRepository(Logger);

                    // The attachment database override connection string is preferred, with the
                    // system connection string as fallback. If SystemConfig is null, both resolve
                    // to null.
                    var response = repo.WriteAttachment(attachment, tran, SystemConfig?.AttachmentDatabaseOverrideConnectionString ?? SystemConfig?.ConnectionString);
                    if (response.Status)
                    {
                        // Commit happens only after the repository reports Status true. This keeps
                        // a failed write from leaving partial rows.
                        tran.Commit();
                        return QueuedActionHandlerOutcome.Successful(response);
                    }
                    else
                    {
                        // The transaction is left uncommitted here, so disposal rolls back
                        // whatever WriteAttachment did within it.
                        return QueuedActionHandlerOutcome.Failed(new
                        {
                            error = response.ErrorMessage
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches failures from opening the connection, from validation commands and
                // from the repository. Each is logged as a warning and reported as a Failed
                // outcome.
                Logger.Warn(ex.Message, ex);
                return QueuedActionHandlerOutcome.Failed(new
                {
                    error = ex.Message
                });
            }
        }

        /// <summary>
        /// An attachment without AttachmentTypeID passes as valid. With an ID, the type name must
        /// be found and then pass the per-user stored procedure check.
        /// </summary>
        private (bool valid, string message) ValidateAttachmentTypeId(DmAttachment attachment, IDbTransaction tran)
        {
            // Validate AttachmentTypeID
            if (attachment.AttachmentTypeID.HasValue)
            {
                var attachmentType = GetAttachmentTypeNameByAttachmentId(attachment.AttachmentTypeID.Value, tran);

                if (string.IsNullOrWhiteSpace(attachmentType))
                {
                    return (false, $"Attachment Type ID: {attachment.AttachmentTypeID} Could not be found.");
                }

                return ValidateAttachmentTypeIdForUser(attachmentType, attachment, tran);

            }

            return (true, "Valid");
        }

        private (bool valid, string message) ValidateAttachmentTypeIdForUser(string typeName, DmAttachment attachment, IDbTransaction tran)
        {
            // Runs on the transaction's own connection. The casts require the connection and
            // transaction to be SqlConnection and SqlTransaction, and an InvalidCastException
            // otherwise ends up in InsertDmAttachment's catch.
            var command = new SqlCommand("vspDMAttachmentTypeValidateByUser", (SqlConnection)tran.Connection, (SqlTransaction)tran)
            {
                CommandType = CommandType.StoredProcedure,
                Parameters =
                {
                    { "@company", SqlDbType.SmallInt }
                }
            };
            // Company and type name are the inputs. Description, attachment type ID and error
            // message come back as outputs, and the return code carries the verdict.
            command.Parameters["@company"].Value =  attachment.HQCo;
            command.Parameters.Add("@typeName", SqlDbType.VarChar, 50);
            command.Parameters["@typeName"].Value =  typeName;
            command.Parameters.Add("@description", SqlDbType.VarChar, 255);
            command.Parameters["@description"].Direction =  ParameterDirection.Output;
            command.Parameters.Add("@attachmentTypeID", SqlDbType.Int);
            command.Parameters["@attachmentTypeID"].Direction =  ParameterDirection.Output;
            command.Parameters.Add("@errorMessage", SqlDbType.VarChar, 255);
            command.Parameters["@errorMessage"].Direction =  ParameterDirection.Output;
            command.Parameters.Add("@returnCode", SqlDbType.Int);
            command.Parameters["@returnCode"].Direction =  ParameterDirection.ReturnValue;
            command.ExecuteNonQuery();
            
            // Valid only when the return value is exactly 0. A null or non-int value makes the
            // cast yield null, which counts as invalid.
            var valid = command.Parameters["@returnCode"].Value as int? == 0;
            // Null when the procedure leaves the output as DBNull, because the as-cast fails.
            var validMessage = command.Parameters["@errorMessage"].Value as string;

            return (valid, validMessage);
        }

        private string GetAttachmentTypeNameByAttachmentId(int attachmentTypeId, IDbTransaction tran)
        {
            // Yields null when no row matches, which the caller treats as an unknown type. Dapper
            // throws if more than one row matches.
            return tran.Connection.QuerySingleOrDefault<string>("SELECT Name FROM DMAttachmentTypesShared (NOLOCK) WHERE AttachmentTypeID = @attachmentTypeId", new { attachmentTypeId }, tran);
        }

        protected async Task<byte[]> GetFileBytesFromUrl(string urlToFileBytes)
        {
            var uri = new Uri(urlToFileBytes);
            // Matches either name anywhere in the lower-cased IDN host, so any host containing it,
            // including subdomains, goes through VelrilinFileApiClient.
            if (uri.IdnHost.ToLower().Contains("velrilin") || uri.IdnHost.ToLower().Contains("brimeto"))
            {
                return await VelrilinFileApiClient.GetFileBytesFromUrl(ClientFactory, urlToFileBytes);
            }

            // Every other host is fetched with a plain GET on the absolute URI.
            return await GetFileBytesFromAbsoluteUrl(uri);
        }

        private async Task<byte[]> GetFileBytesFromAbsoluteUrl(Uri uri)
        {
            // A new client is created from the factory for each download.
            var client = ClientFactory.CreateClient();
            
            var response = await client.GetAsync(uri);

            if (!response.IsSuccessStatusCode)
            {
                // A non-success status becomes an exception that names the status code and URL.
                // The handlers' catch blocks turn it into a Failed outcome.
                throw new Exception(
                    $"Could not retrieve File Bytes Status Code: {response.StatusCode} URL: {uri.ToString()}");
            }

            return await response.Content.ReadAsByteArrayAsync();
        }

        private class NoFileBytesException : Exception
        {
            public NoFileBytesException(string message) : base(message)
            {
            }
        }
    }
}
