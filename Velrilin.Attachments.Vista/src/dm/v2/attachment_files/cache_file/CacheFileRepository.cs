/*
 * Reads Vista attachment data through Dapper: key resolution and the original file name come from
 * HQAT, and the bytes come either from HQAF or from disk. Most methods run on the caller's
 * transaction. The attachment options that choose the content source are queried on the first
 * GetFileContentAsync call and kept for later calls on the same instance. When content lives in
 * the database and a non-empty connection string was given, the content is read through a new
 * connection to that database.
 */
using Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file._Models;
using Dapper;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file
{
    public class CacheFileRepository
    {
        private readonly string _externalAttachmentDbConnectionString;
        private readonly bool _hasExternalAttachmentDb;

        public CacheFileRepository(string externalAttachmentDbConnectionString)
        {
            _externalAttachmentDbConnectionString = externalAttachmentDbConnectionString;
            // A null or empty string means database content is read on the caller's transaction.
            _hasExternalAttachmentDb = !String.IsNullOrEmpty(externalAttachmentDbConnectionString);
        }

        private DmAttachmentOptions DmAttachmentOptions { get; set; }

        public async Task<byte[]> GetFileContentAsync(IDbTransaction defaultDatabaseTransaction, long attachmentId)
        {
            // The options are loaded lazily with the caller's transaction, and the instance never
            // refreshes them afterwards.
            if(DmAttachmentOptions == null)
            {
                DmAttachmentOptions = await GetDmAttachmentOptionsAsync(defaultDatabaseTransaction);
            }

            if (DmAttachmentOptions.SaveToDatabase)
            {
                if (_hasExternalAttachmentDb)
                {
                    // The inner connection and transaction are disposed as soon as the bytes are
                    // returned.
                    using (var attachmentDatabaseConnection = GetOpenConnection(_externalAttachmentDbConnectionString))
                    {
                        using (var attachmentDatabaseTransaction = attachmentDatabaseConnection.BeginTransaction())
                        {
                            return await GetContentFromDatabaseAsync(attachmentDatabaseTransaction, attachmentId);
                        }
                    }
                }

                return await GetContentFromDatabaseAsync(defaultDatabaseTransaction, attachmentId);
            }
            else
            {
                // DocName from HQAT is used as a file path and read synchronously. A missing file
                // throws from File.ReadAllBytes.
                return File.ReadAllBytes(GetFilePath(defaultDatabaseTransaction, attachmentId));
            }
        }

        public async Task<AttachmentKeys> GetAttachmentKeysAsync(IDbTransaction transaction, long? attachmentId, long? keyId, Guid? uniqueAttchId)
        {
            // The key used has this priority: AttachmentID first, then UniqueAttchID, then KeyID.
            // For example, keyId 5 with a uniqueAttchId and no attachmentId queries by
            // UniqueAttchID and ignores the 5. All three parameters are always sent, even though
            // each query references only one. If no row matches, null is returned.
            var query = "SELECT KeyID, AttachmentID, UniqueAttchID FROM HQAT WITH (NOLOCK) WHERE (KeyID = @KeyID)";

            if (attachmentId.HasValue)
            {
                query = "SELECT KeyID, AttachmentID, UniqueAttchID FROM HQAT WITH (NOLOCK) WHERE (AttachmentID = @AttachmentID)";
            }
            else if (uniqueAttchId.HasValue)
            {
                query = "SELECT KeyID, AttachmentID, UniqueAttchID FROM HQAT WITH (NOLOCK) WHERE (UniqueAttchID = @UniqueAttchID)";
            }

            return await transaction.Connection.QueryFirstOrDefaultAsync<AttachmentKeys>(query, new
            {
                KeyID = keyId,
                UniqueAttchID = uniqueAttchId,
                AttachmentID = attachmentId
            }, transaction);
        }

        public async Task<DmAttachmentOptions> GetDmAttachmentOptionsAsync(IDbTransaction transaction)
        {
            // QuerySingleAsync throws unless the query returns exactly one row.
            return await transaction.Connection.QuerySingleAsync<DmAttachmentOptions>(DmAttachmentOptions.SqlQuery, null, transaction);
        }

        public async Task<byte[]> GetContentFromDatabaseAsync(IDbTransaction transaction, long attachmentId)
        {
            var query = "SELECT AttachmentData FROM HQAF WITH (NOLOCK) WHERE AttachmentID = @ID";
            // Returns null when no HQAF row exists, and the handler treats that as an empty file.
            return await transaction.Connection.QueryFirstOrDefaultAsync<byte[]>(query, new { ID = attachmentId }, transaction);
        }

        public async Task<string> GetOrigFileNameAsync(IDbTransaction transaction, long attachmentId)
        {
            var query = "SELECT OrigFileName FROM HQAT WITH (NOLOCK) WHERE AttachmentID = @ID";
            return await transaction.Connection.QueryFirstOrDefaultAsync<string>(query, new { ID = attachmentId }, transaction);
        }

        protected string GetFilePath(IDbTransaction transaction, long attachmentId)
        {
            var query = "SELECT DocName FROM HQAT WITH (NOLOCK) WHERE AttachmentID = @ID";
            return transaction.Connection.QueryFirstOrDefault<string>(query, new { ID = attachmentId }, transaction);
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        protected SqlConnection GetOpenConnection(string connectionString)
        {
            var conn = new SqlConnection(connectionString);
            conn.Open();
            return conn;
        }
    }
}
