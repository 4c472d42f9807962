/*
 * Uploads attachment files for the runner. PostAttachments picks an attachment database name,
 * builds a SQL connection string from the system connection settings, and reads each attachment's
 * bytes either from that database or from a local file path. Each file goes through PostFile,
 * which returns the stored file's id. The attachment is then stamped with that id and the
 * organization and sent as a record through PostInternal. A failure at any step is logged and that
 * attachment is skipped, so the remaining attachments still run.
 */
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors.ServiceRunners.Upload;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Polly;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection.Emit;
using System.Threading.Tasks;
using System.Web;
using ValueType = System.ValueType;
using System.Security.Policy;
using PriviNia.Core.ConfigModels;

namespace PriviNia.Partners.Selrotix
{
    [ServiceRunner("Selrotix Stream Upload", typeof(ViewpointStreamUploadConfig), typeof(ConnectionAndStandardConfigs))]
    public partial class ViewpointStreamUploadRunner : ConnectorUploadServiceRunner<
        ViewpointStreamUploadConfig, ConnectionAndStandardConfigs>,
        IRealTimeServiceRequestPublisher
    {
        public async Task PostAttachments(HQAttachment[] attachments)
        {
            var attachmentDatabaseSettings = GetAttachmentDatabaseSettings();

            // Throws only when both sources are blank; a name from either one is enough to
            // continue.
            if (string.IsNullOrWhiteSpace(attachmentDatabaseSettings.AttachmentDatabaseName) 
                && string.IsNullOrWhiteSpace(SystemConfig.AttachmentDatabaseName))
            {
                throw new AttachmentDatabaseNameException("No Attachment Database Name Configuration was present within Viewpoint itself " +
                    "or the Velrilin Viewpoint System Configuration. Please add the name of this Viewpoint customers AttachmentDb to the System Config.");
            }

            // The system config name wins whenever it is set. For example, settings name "A" and
            // system config name "B" give "B"; a blank system config name gives "A".
            var attachmentDbConn = string.IsNullOrWhiteSpace(SystemConfig.AttachmentDatabaseName)
                ? attachmentDatabaseSettings.AttachmentDatabaseName : SystemConfig.AttachmentDatabaseName;
           
            // The server and credentials come from the system connection config, and only the
            // database is swapped. With trusted connection off, the username and password are
            // used.
            var connectionString = new ConnectionString
            {
                Database = attachmentDbConn,
                Password = SystemConfig.ConnectionConfig.Password,
                Server = SystemConfig.ConnectionConfig.Server,
                Username = SystemConfig.ConnectionConfig.Username,
                IsTrustedConnection = false
            }.GetFullConnectionString();
            
            // if 'SaveToDatabase' true NOT read file from server -------> get file from database
            foreach (var attachment in attachments)
            {
                byte[] file = null;

                // first get file
                if (attachmentDatabaseSettings.SaveToDatabase || File.Exists(attachment.DocName))
                {
                    try 
                    {
                        // When SaveToDatabase is set, the local path is never read and the bytes
                        // are fetched by KeyId. Otherwise the DocName path, already confirmed to
                        // exist, is read.
                        file = attachmentDatabaseSettings.SaveToDatabase
                            ? GetFileBytesFromDatabase(attachment.KeyId.Value, connectionString)
                            : File.ReadAllBytes(attachment.DocName);
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Could not retrieve file bytes for Attachment: {attachment.OrigFileName}.", e);
                        // A read failure skips only this attachment, so nothing is uploaded for
                        // it.
                        continue;
                    }
                    
                }
                else 
                 //File Does Not Exist         
                {
                    //No Action needed as file not stored locally or in database;
                    continue;
                }
                
                try // now post a file and get id
                {
                    // The original file name is URL-encoded before it is used as the upload's
                    // name.
                    var id = await PostFile(HttpUtility.UrlEncode(attachment.OrigFileName), file);
                    // These fields are set on the attachment before it is posted as a record in
                    // the next step.
                    attachment.OrganizationId = OrganizationId;
                    attachment.UploadedFileId = id;
                    attachment.FileMovedFromUploadedFiles = false;
                    attachment.Download = false;
                }
                catch (Exception e)
                {
                    Log.Error($"Error posting attachment file to Velrilin API. Attachment: {attachment.OrigFileName}.", e);
                    continue;
                }
                try // then post 'attachment' records for future downloads
                {
                    // Runs only after the file upload succeeded. A failure here leaves the
                    // uploaded file without a record.
                    await PostInternal("SetAttachmentFile", attachment);
                }
                catch (Exception e)
                {
                    Log.Error($"Error posting attachment Record to Velrilin API, " +
                        $"Attachment File with Id: {attachment.UploadedFileId} was posted and may need to be cleaned up." +
                        $" Attachment: {attachment.OrigFileName}.", e);
                    continue;
                }
                Log.Info($"Finished uploading Attachment: {attachment.OrigFileName}", null);
            }   
        }

        /// <summary>
        /// Posts any object to the organization's partner endpoint, with objectName as the final
        /// route segment.
        /// </summary>
        public async Task PostInternal(string objectName, object obj)
        {
            try
            {
                await priviNiaCommunicator.PostAsync(
                    $"api/Organization/{OrganizationId}/Partners/{ObjectProcessorName}/{objectName}", obj);
            }
            catch (HttpResponseException e)
            {
                Log.Error($"An error occurred while uploading a {obj.GetType().Name} to the object processor.", e);
                // Rethrows after logging, so PostAttachments also logs the failure and moves on.
                // Exceptions other than HttpResponseException propagate without this log.
                throw;
            }
        }

        /// <summary>
        /// Uses the HttpClient to post an array of bytes to the PriviNia API.
        /// <para>Returns the Id of the File stored in the PriviNia API.</para>
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public async Task<int> PostFile(string fileName, byte[] file)
        {
            // Sends a single name/bytes pair, passing "Upload", 0 and the organization id to the
            // communicator.
            var response = await priviNiaCommunicator.UploadFilesAsync(
                new KeyValuePair<string, byte[]>[] { new KeyValuePair<string, byte[]>(fileName, file) },
                "Upload", 0, OrganizationId);

            // A non-success status throws here, before the body is parsed.
            response.EnsureSuccessStatusCode();

            // Parses the body as JSON and casts the "Id" of its first element to int. An empty
            // array makes First() throw.
            var id = (int)JsonConvert.DeserializeObject<JToken>(
                await response.Content.ReadAsStringAsync()).First()["Id"];
            return id;
        }
    }
}
