/*
 * Pulls files from an FTP or SFTP server into the platform. GetDataAsync validates the configured
 * file-name pattern, opens a connector chosen by protocol and lists one directory. For each file
 * whose name matches, it downloads the bytes, uploads them through the API, adds an upsert record
 * holding the returned upload id, and then deletes the remote file. Files that download empty or
 * fail to upload are logged, skipped and left on the server, so a later run sees them again. Any
 * other exception stops the run, but the records gathered so far are still returned, and the
 * connector, once created, is always disposed.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Partners;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector.Ftp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger.Models;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.Plugins;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace PriviNia.Partners.GenericConnector.CacheWriters.DataReaders
{
    public class FtpConnectionConfig
    {
        [ServiceConfigSchema.Attributes.Title("FTP Protocol")]
        [ServiceConfigSchema.Attributes.Description(@"FTPS connections should use FTP.")]
        public ProtocolConfig Protocol { get; set; }

        [ServiceConfigSchema.Attributes.Title("FTPS Security Type")]
        [ServiceConfigSchema.Attributes.Description(@"Only set for FTPS connections. Explicit is the most commonly used method of FTPS encryption.")]
        public FtpSecureConfig? FtpSecure { get; set; }

        [ServiceConfigSchema.Attributes.Title("FTP Server Host Name")]
        [ServiceConfigSchema.Attributes.Description("The FTP server host name.")]
        public string Server { get; set; }

        [ServiceConfigSchema.Attributes.Title("FTP Server Port")]
        [ServiceConfigSchema.Attributes.Description("The port of the FTP server. Standard ports for FTP protocols: FTP = 21, FTPS/Implicit = 990, FTPS/Explicit = 21, SFTP = 22")]
        public int Port { get; set; }

        [ServiceConfigSchema.Attributes.Title("FTP Username")]
        [ServiceConfigSchema.Attributes.Description("The username to login to the FTP server.")]
        public string Username { get; set; }

        [ServiceConfigSchema.Attributes.Title("FTP Password")]
        [ServiceConfigSchema.Attributes.Description("The password to login to the FTP server.")]
        public string Password { get; set; }


        [ServiceConfigSchema.Attributes.Title("Private SSH Key")]
        [ServiceConfigSchema.Attributes.Description("SSH Key for SFTP Connection.")]
        public string SshKey { get; set; }


        [ServiceConfigSchema.Attributes.Title("Use RSA SHA2")]
        [ServiceConfigSchema.Attributes.Description("Enables the use of RSA SHA 256 host key algorithm. Use this for newer servers and if connection is being closed by server.")]
        public bool EnableRsaSha2 { get; set; }

        [ServiceConfigSchema.Attributes.Title("Server Response Timeout")]
        [ServiceConfigSchema.Attributes.Description("Time to wait in sections for server response before a timeout exception is thrown default is 30 seconds")]
        public int? TimeoutInSeconds { get; set; }
    }

    /// <summary>
    /// Takes the whole GenericConnectorCacheWriterConfig but keeps only its FtpFileDataReaderConfig
    /// section; apart from the injected services it holds no state between GetDataAsync calls.
    /// </summary>
    public class FtpFileDataReader : IDataReader, ISystemInterfaceDataObjectPointerProvider
    {
        private IPriviNiaApiCommunicator PriviNiaApiCommunicator { get; }
        private IOrganizationContext OrganizationContext { get; }
        private ILogger Logger { get; }

        private FtpFileDataReaderConfig Config { get; }
        private ServiceConfigurationBase ServiceConfigurationBase { get; }
        
        public FtpFileDataReader(
            GenericConnectorCacheWriterConfig config, 
            ServiceConfigurationBase serviceConfigBase,
            IPriviNiaApiCommunicator apiCommunicator,
            IOrganizationContext organizationContext,
            ILogger logger
            )
        {
            this.PriviNiaApiCommunicator = apiCommunicator;
            this.OrganizationContext = organizationContext;
            this.Logger = logger;

            this.Config = config.FtpFileDataReaderConfig;
            this.ServiceConfigurationBase = serviceConfigBase; 
        }

        /// <summary>
        /// Exceptions raised inside the try are logged, not thrown, so callers always get a list,
        /// which may be partial or empty.
        /// </summary>
        public async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var filesToCacheList = new List<object>();

            IFtpConnector ftpConnector = null;
            try
            {
                // The pattern is checked before any connection is made, so a missing or malformed
                // regex never opens a session. A null Config or discovery section also arrives
                // here as a null pattern and ends the run with an empty list.
                if (!IsValidRegex(this.Config?.FtpFileDiscoveryConfig?.FtpFileMatchingRegex)) return filesToCacheList;
                // A null connection section makes GetFtpConnector throw ArgumentNullException; the
                // outer catch logs it and the empty list is returned.
                ftpConnector = GetFtpConnector(this.Config?.FtpConnectionConfig);

                var fileList = ftpConnector.GetFileList(this.Config?.FtpFileDiscoveryConfig?.FilePath);

                if (fileList == null || !fileList.Any())
                {
                    Logger.Info($"No Files were found in the file path specified. {this.Config?.FtpFileDiscoveryConfig?.FilePath}");
                    return filesToCacheList;
                }

                // Only the name part of each listed path is matched, but full paths are kept, so
                // DownloadFile and DeleteFile get the location exactly as the connector listed it.
                var matchingFiles = GetFilesMatchingConfiguredPattern(fileList, this.Config?.FtpFileDiscoveryConfig?.FtpFileMatchingRegex);

                foreach (var matchingFile in matchingFiles)
                {
                    var fileName = Path.GetFileName(matchingFile);
                    // Example: "/out/Report.csv" gives file name "Report.csv" and type ".csv"; a
                    // name without a dot gives an empty type.
                    var fileType = Path.GetExtension(matchingFile);

                    var fileByteArry = ftpConnector.DownloadFile(matchingFile);

                    // An empty download is handled like a missing one: the file is logged, not
                    // deleted, and is found again on the next run.
                    if (fileByteArry == null || !fileByteArry.Any())
                    {
                        Logger.Error($"Matching file was found at {matchingFile} but no content could be retrieved.");
                        continue;
                    }

                    int id;
                    try
                    {
                        // Only HttpRequestException, which EnsureSuccessStatusCode throws for a
                        // non-success status, is handled per file; a failure parsing the response
                        // escapes to the outer catch and ends the loop.
                        id = await PostFile(fileName, fileByteArry);
                    }
                    catch (HttpRequestException e)
                    {
                        Logger.Error($"Matching file was found at {matchingFile}, an Error was encountered Posting the File to Velrilin's Upload File Endpoint.", e);
                        continue;
                    }

                    filesToCacheList.Add(new
                    {
                        type = "upsert",
                        data = new
                        {
                            file_name = fileName,
                            file_type = fileType,
                            uploaded_file_id = id,
                            service_instance_id = this.ServiceConfigurationBase.Id
                        }
                    });

                    // The record is already in the list, so if DeleteFile throws, the outer catch
                    // ends the loop but this record is still returned.
                    ftpConnector.DeleteFile(matchingFile);
                }
            }
            catch (Exception e)
            {
                // Catching everything here turns a failure into a partial result instead of an
                // exception, keeping the upserts already gathered.
                this.Logger.Error("An error occurred while cache writing files. We will check point the progress made thus far.", e);
            }
            finally
            {
                // Also runs on the early returns and after exceptions; the null check covers
                // failures before the connector was created.
                ftpConnector?.Dispose();
            }

            return filesToCacheList;
        }

        /// <summary>
        /// A null or empty pattern is rejected even though an empty regex would match everything;
        /// '^' is the way to match all names. Matching once against an empty string compiles the
        /// pattern, so bad syntax shows up here as ArgumentException and not inside the matching
        /// loop.
        /// </summary>
        private bool IsValidRegex(string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
            {
                Logger.Error("Regex string was not provided or was blank. To match all simply provide a '^' as the value.");
                return false;
            }

            try
            {
                Regex.Match("", pattern);
            }
            catch (ArgumentException e)
            {
                Logger.Error($"Regex string was not valid.", e);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Case-insensitive and unanchored unless the pattern anchors itself. For example, ".csv$"
        /// matches "REPORT.CSV", and since '.' matches any character it also matches "reportcsv".
        /// "^Data" matches "data_2.txt" but not "old_data.txt". Input order is kept.
        /// </summary>
        private string[] GetFilesMatchingConfiguredPattern(string[] fileList, string regex)
        {
            var fileNameToRegexMatchMap = new List<string>();

            foreach (var file in fileList)
            {
                var fileName = Path.GetFileName(file); // handles the file + extension
                if (fileName != null && Regex.IsMatch(fileName, regex, RegexOptions.IgnoreCase))
                {
                    fileNameToRegexMatchMap.Add(file);
                }
            }

            return fileNameToRegexMatchMap.ToArray();
        }
        /// <summary>
        /// Fixed pointer to the universal_file/ftp/1/files data object, independent of
        /// configuration.
        /// </summary>
        public Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(new SystemInterfaceDataObjectPointer("universal_file/ftp/1/files"));
        }

        /// <summary>
        /// Uploads a single name/bytes pair for the current organization. The response is read as a
        /// JSON array: the Id of its first element becomes the upload id, and an empty array makes
        /// First() throw.
        /// </summary>
        private async Task<int> PostFile(string fileName, byte[] file)
        {
            var response = await PriviNiaApiCommunicator.UploadFilesAsync(
                new[]
                {
                    new KeyValuePair<string, byte[]>(fileName, file)
                },
                "Upload",
                0,
                this.OrganizationContext.GetOrganizationId());
            // Throws HttpRequestException on a non-success status, which GetDataAsync catches so
            // that it skips the file.
            response.EnsureSuccessStatusCode();

            JToken responseObject = JsonConvert.DeserializeObject<JToken>(await response.Content.ReadAsStringAsync());
            return (int)responseObject.First()["Id"];
        }

        /// <summary>
        /// The connector returned here is owned by GetDataAsync, which disposes it in its finally
        /// block.
        /// </summary>
        private IFtpConnector GetFtpConnector(FtpConnectionConfig config) => config == null
                ? throw new ArgumentNullException(nameof(config))
                : config.Protocol == ProtocolConfig.Ftp
                ? (IFtpConnector) new FtpConnector(config)
                : (IFtpConnector) new SftpConnector(config);
    }

    /// <summary>
    /// Registered by GenericConnectorCacheWriter; both sections are read through null-conditional
    /// access, so a missing section ends a run quietly with a logged error.
    /// </summary>
    public class FtpFileDataReaderConfig : CacheWriterObjectConfig
    {
        [ServiceConfigSchema.Attributes.Title("Ftp Connection Configuration")]
        public FtpConnectionConfig FtpConnectionConfig { get; set; }

        [ServiceConfigSchema.Attributes.Title("Ftp File Discovery Configuration")]
        public FtpFileDiscoveryConfig FtpFileDiscoveryConfig { get; set; }
    }

    public class FtpFileDiscoveryConfig
    {
        [ServiceConfigSchema.Attributes.Title("Directory")]
        [ServiceConfigSchema.Attributes.Description(@"Directory for which to use the Search criteria. If left blank the root directory of the FTP will be searched.")]
        public string FilePath { get; set; }

        [ServiceConfigSchema.Attributes.Title("File Matching Regex")]
        [ServiceConfigSchema.Attributes.Description("This configuration sets how the files to upload will be discovered. It will be interpreted as a regular expression, and matched against all files found in the directory configured with the extension. Examples: 1) .csv$  2) ^FileName \r\n Example 1 matches a file type, 2 matches a filename that starts with 'FileName', The possibilities are endless :)")]
        public string FtpFileMatchingRegex { get; set; }
    }
}
