/*
 * Handles a queued action that takes a list of Vista attachment references. For each one it
 * resolves the keys in HQAT, loads the file name and bytes, hashes the bytes with MD5 and uploads
 * the file to Velrilin's File API if no error occurred. It then caches the records of the
 * error-free files and returns a result for every file. All database reads for one action share a
 * single connection and transaction, which are passed to CacheFileRepository for each lookup. Each
 * helper first overwrites CurrentErrorText, so any reported error carries the text of the last
 * helper that started before the exception.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file._Models;
using Velrilin.Attachments.Vista.dm.v2.attachments;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Microsoft.Extensions.Http;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.dm.v2.attachment_files.cache_file
{
    /// <summary>
    /// The base class is given the same config, logger, organization context and client factory,
    /// and it supplies GetOpenConnection, which is used below.
    /// </summary>
    public class CacheFileActionHandler : DmAttachmentAddHandlerBase
    {
        private readonly CacheFileRepository _cacheFileRepository;
        private readonly IOrganizationContext _organizationContext;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// This text is shared by all files and helpers of an instance and is not reset per file.
        /// The default only shows if an exception happens before any helper has overwritten it, for
        /// example when InputJson fails to parse.
        /// </summary>
        private string CurrentErrorText { get; set; } = "An error occurred when trying to read the attachment from Vista.";

        public CacheFileActionHandler(
            ViewpointSystemConfig systemConfig, 
            ILogger logger, 
            IOrganizationContext organizationContext, 
            IHttpClientFactory clientFactory, 
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider) 
            : base(systemConfig, logger, organizationContext, clientFactory)
        {
            // When no override is configured, the main connection string is passed instead. The
            // repository treats any non-empty string as a separate attachment database, so content
            // reads then open their own connection to it.
            _cacheFileRepository = new CacheFileRepository(systemConfig?.AttachmentDatabaseOverrideConnectionString ?? systemConfig?.ConnectionString);
            _httpClientFactory = clientFactory;
            _organizationContext = organizationContext;
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            _logger = logger;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // A missing Attachments token gives null, so the foreach below throws and the
                // outer catch returns a failed outcome for the whole action.
                var attachments = (JArray)JObject
                    .Parse(actionInstance.InputJson)
                    .SelectToken("Attachments");

                // The transaction only wraps reads and is disposed without a commit.
                using (var conn = GetOpenConnection())
                using (var transaction = conn.BeginTransaction())
                {
                    var results = new List<CacheAttachmentReturnObjectWithHash>();
                    
                    foreach (var file in attachments)
                    {
                        var fileResult = new CacheAttachmentReturnObjectWithHash();

                        byte[] fileContent = null;
                        string fileName = null;

                        try
                        {
                            // The key lookup and the name and content reads all run inside this
                            // try. A malformed GUID, a missing HQAT row or empty content therefore
                            // marks only this file as failed. The name and content reads don't set
                            // CurrentErrorText, so their failures carry the key-lookup message.
                            var fileKeys = await GetFileKeysAsync(transaction, file);

                            if (fileKeys == null)
                            {
                                throw new InvalidDataException("File could not be found in Vista (HQAT).");
                            }

                            fileResult.AttachmentID = fileKeys.AttachmentID;
                            fileResult.UniqueAttchID = fileKeys.UniqueAttchID;
                            fileResult.KeyID = fileKeys.KeyID;

                            fileName = await _cacheFileRepository.GetOrigFileNameAsync(transaction, fileKeys.AttachmentID);
                            fileContent = await _cacheFileRepository.GetFileContentAsync(transaction, fileKeys.AttachmentID);

                            if (fileContent == null || fileContent.Length == 0)
                            {
                                throw new FileLoadException($"File {fileName} is empty or null.");
                            }

                            // This gives an uppercase hex digest of 32 characters. For example, a
                            // hash that starts with bytes 0A and FF reads "0A-FF-..." from
                            // BitConverter and becomes "0AFF..." once the hyphens are removed.
                            fileResult.Md5Hash = GetMd5HashFromBytes(fileContent);
                        }
                        catch (Exception e)
                        {
                            // Details holds the exception message, while Text holds the message of
                            // whichever helper set CurrentErrorText last.
                            fileResult.Errors.Add(new AttachmentError { Text = CurrentErrorText, Details = e.Message });
                        }

                        // Only files without errors are uploaded; every file is returned, with its
                        // errors. An upload failure is not caught here and fails the whole request.
                        if (fileResult.Errors?.Count == 0 && fileContent != null)
                        {
                            fileResult.VelrilinFileId = await PostFileToVelrilinFileApi(fileContent, fileName);
                        }
                        results.Add(fileResult);

                        fileContent = null;
                        fileName = null;
                    }

                    // Files with errors are left out of the cache but still appear in the returned
                    // Attachments.
                    var objectToCache = results.Where(r => !r.Errors.Any()).Select(r => new CacheAttachmentObjectSchema(r));
                    await CacheAttachmentInfo(objectToCache);

                    return QueuedActionHandlerOutcome.Successful(new SuccessfulActionResult
                    {
                        Attachments = results.Select(r => new CacheAttachmentReturnObject(r))
                    });
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                // The payload has the shape of a model-state error: one entry, keyed by the
                // current error text, with the exception message as its value.
                return QueuedActionHandlerOutcome.Failed(
                    new
                    {
                        modelState = new[]
                        {
                            new {key = CurrentErrorText, value = e.Message}
                        },
                        type = "Bad Request"
                    });
            }
        }

        private async Task<AttachmentKeys> GetFileKeysAsync(IDbTransaction transaction, JToken file)
        {
            CurrentErrorText = "An error occurred while trying to retrieve attachment's keys (KeyID, AttachmentID and UniqueAttchID).";

            // KeyID and AttachmentID are read from the nested __key object, and UniqueAttchID from
            // the file object itself. A missing token leaves the value null, and Guid.Parse throws
            // on a malformed string.
            var keyId = file.SelectToken("__key")?.SelectToken("KeyID")?.Value<long>();
            var attachmentId = file.SelectToken("__key")?.SelectToken("AttachmentID")?.Value<long>();
            var uniqueId = file.SelectToken("UniqueAttchID")?.Value<string>();
            var uniqueAttchId = uniqueId != null ? (Guid?)Guid.Parse(uniqueId) : null;

            // At least one key must be present. Which key is actually used is decided by the query
            // choice in the repository.
            if (!attachmentId.HasValue && !keyId.HasValue && !uniqueAttchId.HasValue)
            {
                throw new ArgumentNullException("Attachment has no entry keys (AttachmentID, AttachmentID or UniqueAttchID).");
            }

            return await _cacheFileRepository.GetAttachmentKeysAsync(transaction, attachmentId, keyId, uniqueAttchId);
        }

        private async Task CacheAttachmentInfo(IEnumerable<CacheAttachmentObjectSchema> objectToCache)
        {
            CurrentErrorText = "An error occurred while trying cache the attachment data object to Velrilin's cache.";

            // If there is nothing to cache, no service is built and no request is made.
            if(objectToCache.Any())
            {
                var orgUrlPart = _organizationContext.GetOrganization().UrlPart;

                var cacheFileService = new CacheFileService(_httpClientFactory, _dataObjectChangeDetectorProvider, _logger, orgUrlPart, "vista/dm/2/attachment_files");
                var jarr = JArray.FromObject(objectToCache);

                await cacheFileService.RunCache(jarr);
            }
        }

        private async Task<string> PostFileToVelrilinFileApi(byte[] file, string fileName)
        {
            CurrentErrorText = $"An error occurred while trying to upload file {fileName} to Velrilin's cache.";

            var orgUrlPart = _organizationContext.GetOrganization().UrlPart;

            using (var appNetworkHttpClient = _httpClientFactory.CreateAppNetworkClient())
            {
                // The first tuple element is discarded and the file type is only logged. The
                // returned id becomes the result's VelrilinFileId.
                var (_, @fileType, id) = await appNetworkHttpClient.AppNetworkUploadFile(
                    orgUrlPart,
                    new MemoryStream(file), fileName);

                _logger.Info($"Attachment {fileName} posted to Velrilin's File API: {fileType}");

                return id;
            }
        }

        private string GetMd5HashFromBytes(byte[] file)
        {
            CurrentErrorText = "An error occurred while trying to calculate file's MD5 hash.";

            return BitConverter.ToString(MD5.Create().ComputeHash(file)).Replace("-", string.Empty);
        }
    }
}
