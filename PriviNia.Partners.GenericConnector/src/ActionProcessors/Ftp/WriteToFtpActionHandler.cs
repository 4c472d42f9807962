/*
 * Handles a queued action that downloads a file over HTTP and writes it to an FTP or SFTP server.
 * The action's input JSON supplies the source URL, an optional file name and the target directory.
 * The URL's host decides which HTTP client fetches the file, and the configured protocol decides
 * which connector writes it. Every exception is caught and returned as a failed outcome rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using PriviNia.Partners.GenericConnector.Ftp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Partners.GenericConnector.ActionProcessors.Ftp
{
    public class WriteToFtpActionHandler : IQueuedActionHandler
    {
        /// <summary>
        /// Its FtpConnectionConfig is the one passed to GetFtpConnector, so a null value there
        /// fails each action.
        /// </summary>
        private FtpFileActionConfig Config { get; }
        private ILogger Logger { get; }
        private IOrganizationContext OrganizationContext { get; }
        private IHttpClientFactory HttpClientFactory { get; }

        public WriteToFtpActionHandler(IHttpClientFactory httpClientFactory, FtpFileActionConfig config, ILogger logger,
            IOrganizationContext organizationContext)
        {
            Config = config;
            Logger = logger;
            OrganizationContext = organizationContext;
            HttpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// The connector is built before the download and is disposed when the using block ends,
        /// including on the early BadRequest return. Invalid JSON, a null config or a non-success
        /// HTTP status all end in the catch below as "Unexpected Error".
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                using (var ftpClient = GetFtpConnector(Config.FtpConnectionConfig))
                {
                    var inputJson = JObject.Parse(actionInstance.InputJson);
                    var (response, fileName) = await GetFileFromUrl(inputJson, cancellationToken);
                    string directory = inputJson["RelativePath"]?.ToString();
                    // Only null is rejected here, and the check runs after the download has
                    // already happened.
                    if (directory == null || fileName == null)
                    {
                        var message = $"FileName and RelativePath are required to write the file to FTP. FileName: {fileName}. RelativePath: {directory}.";
                        Logger.Error(message);
                        return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                        {
                            Code = "BadRequest",
                            Errors = new List<ActionError>
                            {
                                new ActionError
                                {
                                    Text = message
                                }
                            }
                        });
                    }
                    
                    // The directory is ensured first so that WriteFile targets a path that exists.
                    ftpClient.CreateDirectoryIfNotExist(directory);
                    var fileContent = await response.Content.ReadAsStreamAsync();
                    ftpClient.WriteFile(fileName, fileContent, directory);
                    
                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        Success = true
                    });
                }
            }
            catch (Exception ex)
            {
                // The log gets the whole exception, while the outcome carries only its message.
                Logger.Error("Error occured while writing file to FTP.", ex);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = ex.Message
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Protocol Ftp gives an FtpConnector, and every other value, including Sftp, gives an
        /// SftpConnector. A null config throws, which the handler's catch turns into a failed
        /// outcome.
        /// </summary>
        private IFtpConnector GetFtpConnector(FtpConnectionConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            return config.Protocol == ProtocolConfig.Ftp
                ? new FtpConnector(config)
                : new SftpConnector(config);
        }

        /// <summary>
        /// On success it returns the response with its body still unread, so the caller can stream
        /// it. On a non-success status it throws InvalidOperationException carrying the response
        /// body.
        /// </summary>
        public async Task<(HttpResponseMessage response, string fileName)> GetFileFromUrl(JObject inputJson,
            CancellationToken cancellationToken)
        {
            var appNetworkUrl = inputJson.Value<string>("AppNetworkFileUrl");
            var isPortalUrl = Uri.TryCreate(appNetworkUrl, UriKind.Absolute, out var appNetworkUri)
                && appNetworkUri.Host.Contains("portal")
                && appNetworkUri.Host.EndsWith(".portalhost.example", StringComparison.OrdinalIgnoreCase);
            var fileName = inputJson["FileName"]?.ToString();

            if(isPortalUrl) 
            {
                var portalClient = HttpClientFactory.CreateVelrilinPortalClient();
                portalClient.BaseAddress = null;
                var portalResponse = await portalClient.GetAsync(appNetworkUrl, cancellationToken);

                if (portalResponse.IsSuccessStatusCode == false)
                {
                    var errorContent = await portalResponse.Content.ReadAsStringAsync();
                    throw new InvalidOperationException($"Error retrieving file from Portal API. {errorContent}");
                }
                
                // On this branch the file name comes only from the input, with no fallback to the
                // Content-Disposition header.
                return (portalResponse, fileName);
            }
            
            var client = HttpClientFactory.CreateAppNetworkClient();
            var response = await client.GetAsync(appNetworkUrl, cancellationToken);

            if (response.IsSuccessStatusCode == false)
            {
                var errorContent = await response.Content.ReadAsStringAsync();
                throw new InvalidOperationException($"Error retrieving file from AppNetwork. {errorContent}");
            }

            // The header is used only when FileName is missing or whitespace, and only its first
            // value is parsed. For example, attachment; filename="x/report.csv" yields report.csv.
            if (string.IsNullOrWhiteSpace(fileName)
                 && response.Content.Headers.TryGetValues("content-disposition", out var contentDisposition))
            {
                var contentDispositionHeader = new ContentDisposition(contentDisposition.First());
                fileName = GetLeafName(contentDispositionHeader.FileName);
            }
            
            return (response, fileName);
        }

        /// <summary>
        /// Keeps the text after the last '/' or '\'. When there is neither, LastIndexOfAny gives -1
        /// and the whole string is kept. For example, "a\b/c.txt" gives "c.txt", while "a/", "." or
        /// ".." give null. A null or empty name is returned unchanged.
        /// </summary>
        private static string GetLeafName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            var leaf = name.Substring(name.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            return string.IsNullOrWhiteSpace(leaf) || leaf == "." || leaf == ".." ? null : leaf;
        }
    }   
}
