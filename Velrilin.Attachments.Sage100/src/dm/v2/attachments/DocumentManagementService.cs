/*
 * Stores an attachment for a Sage 100 record and links it through IAttachmentsDataWriter.
 * AttachDocument drives the flow. It checks the owner and parent records, then either links an
 * absolute URI directly, or builds a path under the base directory's Attachments\Velrilin folder,
 * downloads the bytes, writes the file with WriteDocument and links the relative path via
 * LinkDocumentToEntity. Failures before linking surface as exceptions, while WriteDocument reports
 * its own errors in a WriteDocumentResult.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PriviNia.Core.ConfigModels;
using Newtonsoft.Json;
using PriviNia.Core.Extensions;
using System.IO;
using Velrilin.Attachments.Sage100.dm.v2.attachments.ActionHandlers;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage100.dm.v2.attachments
{
    public class DocumentManagementService : IDocumentManagementService
    {
        private IHttpClientFactory _clientFactory;
        private HttpClient _velrilinPortalClient;

        private IAttachmentsDataWriter _dataWriter;

        public DocumentManagementService(IHttpClientFactory httpClientFactory, IAttachmentsDataWriter dataWriter)
        {
            _clientFactory = httpClientFactory;
            _velrilinPortalClient = httpClientFactory.CreateVelrilinPortalClient();
            // With BaseAddress cleared, any request sent through this client must use an absolute
            // URI.
            _velrilinPortalClient.BaseAddress = null;
            _dataWriter = dataWriter;
        }

        public async Task<byte[]> GetDocumentFromUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new InvalidOperationException($"The File Url Provided is invalid. Url: {url}");
            }

            return await GallaLix.VelrilinFileApiClient.GetFileBytesFromUrl(_clientFactory, url);
        }

        public WriteDocumentResult WriteDocument(string documentPath, byte[] bytes, bool readOnly = false)
        {
            // Never throws: every exception is caught and returned as a failed result with the
            // exception attached.
            try
            {
                if (File.Exists(documentPath))
                {
                    var objFileInfo = new FileInfo(documentPath);
                    // A read-only existing file is left untouched and reported as a failure. A
                    // writable one is overwritten, and the readOnly argument is not applied to it.
                    if (objFileInfo.IsReadOnly)
                    {
                        return new WriteDocumentResult
                        {
                            Success = false,
                            Error = $"File already exists at {documentPath} and is read only."
                        };
                    }

                    File.WriteAllBytes(documentPath, bytes);
                }
                else
                {
                    if (!Directory.Exists(Path.GetDirectoryName(documentPath)))
                    {
                        // Creates any missing folders in the path, so the Attachments\Velrilin
                        // folder need not exist beforehand.
                        Directory.CreateDirectory(Path.GetDirectoryName(documentPath));
                    }

                    File.WriteAllBytes(documentPath, bytes);

                    if (readOnly)
                    {
                        // SetAttributes replaces the file's attributes with ReadOnly alone, so a
                        // later WriteDocument to the same path fails at the read-only check.
                        File.SetAttributes(documentPath, FileAttributes.ReadOnly);
                    }
                }

                return new WriteDocumentResult
                {
                    Success = true
                };
            }
            catch (Exception ex)
            {
                return new WriteDocumentResult
                {
                    Success = false,
                    Error = "Exception Occured. ",
                    Exception = ex
                };
            }
        }

        public JObject LinkDocumentToEntity(string baseDocumentPath, string fullDocumentPath, LinkDocumentDetail documentDetail, bool isWebAttachment = false)
        {
            if (!isWebAttachment)
            {
                // Stores the path relative to the base folder, e.g. base C:\Co and full
                // C:\Co\Attachments\Velrilin\a.pdf give Attachments\Velrilin\a.pdf.
                documentDetail.AttachmentTarget = fullDocumentPath.Replace(baseDocumentPath, string.Empty).TrimStart('\\');
            }

            return _dataWriter.WriteAttachmentAndDetailRecord(documentDetail);
        }


        public async Task<JObject> AttachDocument(LinkDocumentDetail detail, string baseDirectory, string fileNameOrUrl, bool readOnly, string fileBytesUrl)
        {
            // Checked first, so nothing is downloaded or written for a record that does not exist.
            if(!_dataWriter.ObjectAndParentExist(detail.OwnersTable, detail.OwnersRecordId, detail.OwnersParentTable, detail.OwnersParentRecordId))
            {
                throw new Exception("Provided attachment_owners_record_id or owners_parent_record_id does not exist in Sage 100.");
            }
            
            if (string.IsNullOrWhiteSpace(detail.AttachmentDescription))
            {
                detail.AttachmentDescription = fileNameOrUrl;
            }

            // If input is valid web url return.
            if(Uri.TryCreate(fileNameOrUrl, UriKind.Absolute, out var uriResult))
            {
                return LinkDocumentToEntity(null, uriResult.ToString(), detail, true);
            }

            // Example: baseDirectory C:\Co\ gives the folder C:\Co\Attachments\Velrilin, and the
            // name a.pdf gives C:\Co\Attachments\Velrilin\a.pdf.
            var attachmentsFolder = $"{baseDirectory.TrimEnd('\\')}\\Attachments\\Velrilin";
            var documentPath = $"{attachmentsFolder}\\{fileNameOrUrl}";
            // A name such as ..\x.pdf resolves to C:\Co\Attachments\x.pdf and is refused here,
            // before any download or write.
            if (!IsInsideFolder(attachmentsFolder, documentPath))
            {
                throw new Exception($"Failed to write attachment document, {fileNameOrUrl}. The file name resolves to a location outside the attachments folder.");
            }

            var documentBytes = await GetDocumentFromUrl(fileBytesUrl);
            var result = WriteDocument(documentPath, documentBytes, readOnly);
            if (result.Success)
            {
                return LinkDocumentToEntity(baseDirectory, documentPath, detail);
            }

            // The write failure's message and any caught exception are carried into the thrown
            // exception.
            throw new Exception($"Failed to write attachment document, {fileNameOrUrl}. {result.Error}", result.Exception);
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // The trailing separator stops a sibling such as ...\VelrilinX from matching the
            // prefix; the comparison ignores case to match Windows paths.
            var folderFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath normalises . and .. segments before the prefix test, so a path is judged
            // by where it really points.
            var pathFull = Path.GetFullPath(path);
            return pathFull.StartsWith(folderFull, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Outcome of WriteDocument. Exception is set only when an exception was caught, not in the
    /// read-only case.
    /// </summary>
    public class WriteDocumentResult
    {
        public bool Success { get; set; }
        public string Error { get; set; }

        public Exception Exception { get; set; }
    }
    /// <summary>
    /// The owner and parent fields feed the existence check in AttachDocument.
    /// AttachmentDescription defaults to the file name or URL, and AttachmentTarget is overwritten
    /// with the relative path for file attachments.
    /// </summary>
    public class LinkDocumentDetail
    {
        public string OwnersTable { get; set; }
        public string OwnersRecordId { get; set; }

        public string OwnersParentTable { get; set; }
        public string OwnersParentRecordId { get; set; }

        public string AttachmentDate { get; set; }

        public string AttachmentDescription { get; set; }

        public string AttachmentTarget { get; set; }
    }
}
