/*
 * Uploads locally stored attachment files for one organization to the upload endpoint and records
 * the returned id on each attachment row. MoveSyncedAttachmentsForDownload loads rows that are not
 * deleted, have a LocalFilePath and have no UploadedFileId. It reads each file from disk and hands
 * the bytes to PostFile, which posts them and parses the new id from the response. Ids are set on
 * the tracked rows in memory and written in one SaveChangesAsync after the loop, through the same
 * Context that ran the query.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core.ApiClient;
using PriviNia.Partners.Selrotix.Models;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service.AttachmentSyncs
{
    public class AttachmentsWeb2ToUploadedFiles
    {
        private IPriviNiaApiCommunicator PriviniaApiCommunicator { get; }
        private ViewpointContext Context { get; }
        private int OrganizationId { get; }

        private ILogger Log { get; }

        public AttachmentsWeb2ToUploadedFiles(IPriviNiaApiCommunicator priviNiaApiCommunicator, ViewpointContext context, ILogger logger, int organizationId)
        {
            this.PriviniaApiCommunicator = priviNiaApiCommunicator;
            this.Context = context;
            this.OrganizationId = organizationId;
            Log = logger;
        }

        public async Task MoveSyncedAttachmentsForDownload()
        {
            // get attachments to process
            var hqAttch = await Context.HqAttachments.Where(x => x.OrganizationId == OrganizationId
                                                                 && !x.Deleted
                                                                 && !x.UploadedFileId.HasValue
                                                                 && x.LocalFilePath != null).ToArrayAsync();

            // Each attachment is tried on its own: the listed exception types are logged and the
            // loop moves on, leaving that row without an UploadedFileId so the next run's query
            // selects it again.
            foreach (var attachment in hqAttch)
            {
                try
                {
                    // The whole file is read into memory; a missing folder, a missing or locked
                    // file, or denied access lands in the matching catch below.
                    byte[] myFile = File.ReadAllBytes(attachment.LocalFilePath);

                    int uploadedFileId = await PostFile(attachment.OrigFileName, myFile);

                    // An id of zero or less is ignored, so the row stays eligible for a later run.
                    if (uploadedFileId > 0)
                    {
                        attachment.UploadedFileId = uploadedFileId;
                    }
                }
                catch (DirectoryNotFoundException exe)
                {
                    Log.Error($"Could not find attachment File ServiceDbId: {attachment.ServiceDbId}.", exe);
                }
                catch (FileNotFoundException exe)
                {
                    Log.Error($"Could not find attachment File ServiceDbId: {attachment.ServiceDbId}.", exe);
                }
                catch (IOException exe)
                {
                    Log.Error($"Could not read attachment File ServiceDbId: {attachment.ServiceDbId}.", exe);
                }
                catch (InvalidOperationException exe)
                {
                    Log.Error($"Could not retrieve Attachment File ServiceDbId: {attachment.ServiceDbId} after posting it to the Upload Files Endpoint on the Velrilin API.", exe);
                }
                catch (HttpRequestException exe)
                {
                    Log.Error($"Could not post Attachment File ServiceDbId: {attachment.ServiceDbId} to the Uploaded Files endpoint of the Velrilin API.", exe);
                }
                catch (TaskCanceledException exe)
                {
                    Log.Error($"Could not post Attachment File ServiceDbId: {attachment.ServiceDbId} to the Uploaded Files endpoint of the Velrilin API.", exe);
                }
                catch (UnauthorizedAccessException exe)
                {
                    Log.Error($"Could not read attachment File ServiceDbId: {attachment.ServiceDbId}.", exe);
                }
            }

            // An exception type not caught above leaves the loop before this line, so no id
            // assigned earlier in the call is saved.
            await Context.SaveChangesAsync();
        }

        private async Task<int> PostFile(string fileName, byte[] file)
        {
            
            HttpResponseMessage resp = await PriviniaApiCommunicator.UploadFilesAsync(new[] { new KeyValuePair<string, byte[]>(fileName, file) }, "Upload", 0, OrganizationId);
            if (!resp.IsSuccessStatusCode)
            {
                Log.Error($"Error Posting File {resp.StatusCode}");
            }
            // A failed status is logged first and then thrown as HttpRequestException, which the
            // caller catches and logs.
            resp.EnsureSuccessStatusCode();

            // First takes the first element of the parsed body, e.g. [{"Id": 42}] gives 42; an
            // empty array makes First throw InvalidOperationException, which the caller logs as a
            // retrieval failure.
            var idJToken = JsonConvert.DeserializeObject<JToken>(await resp.Content.ReadAsStringAsync())
                .First();
            
            return ((int) idJToken["Id"]);
        }
    }
}
