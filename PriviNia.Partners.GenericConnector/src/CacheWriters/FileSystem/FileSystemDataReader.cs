/*
 * Uploads files from a local directory. GetDataAsync checks the regex and the directory, lists the
 * directory's top-level files and keeps those whose name matches. For each one it uploads the
 * bytes through the API, records an upsert with the returned id, and then deletes the local file.
 * A file that fails to read, upload or parse is logged and left in place. Checking, matching and
 * upload follow the same steps as the FTP reader, with local reads and deletes in place of a
 * connector.
 */
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Partners;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector.CacheWriters.FileSystem
{

    public class FileSystemDataReader : IDataReader, ISystemInterfaceDataObjectPointerProvider
    {
        /// <summary>
        /// Data-object pointer reported to the cache, independent of configuration.
        /// </summary>
        private const string FilesDataObjectCacheEndpoint = "universal_file/app/1/files";
       
        private IPriviNiaApiCommunicator PriviNiaApiCommunicator { get; }
        private IOrganizationContext OrganizationContext { get; }
        private ILogger Logger { get; }

        private FileDiscoveryConfiguration Config { get; }
        private ServiceConfigurationBase ServiceConfigurationBase { get; }

        public FileSystemDataReader(
            FileDiscoveryConfiguration config,
            ServiceConfigurationBase serviceConfigBase,
            IPriviNiaApiCommunicator apiCommunicator,
            IOrganizationContext organizationContext,
            ILogger logger
            )
        {
            this.PriviNiaApiCommunicator = apiCommunicator;
            this.OrganizationContext = organizationContext;
            this.Logger = logger;

            this.Config = config;
            this.ServiceConfigurationBase = serviceConfigBase;
        }

        /// <summary>
        /// Config is used without null checks, so a null discovery section throws out of this
        /// method instead of returning an empty list; each validation failure below returns an
        /// empty list.
        /// </summary>
        public async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            var filesToCacheList = new List<object>();

            // The regex is checked first, so when both the pattern and the directory are bad, only
            // the regex error is logged.
            if (!IsValidRegex(this.Config.FileMatchRegex)) return filesToCacheList;

            if (string.IsNullOrWhiteSpace(this.Config.DirectoryPath))
            {
                Logger.Error("No directory path was provided");
                return filesToCacheList;
            }

            if (!Directory.Exists(this.Config.DirectoryPath))
            {
                Logger.Error($"The given directory path \"{this.Config.DirectoryPath}\" does not exist");
                return filesToCacheList;
            }

            // Returns the full paths of top-level files only; subdirectories are not searched.
            var fileList = Directory.GetFiles(this.Config.DirectoryPath);

            if (!fileList.Any())
            {
                Logger.Info($"No files were found in the directory path specified: {this.Config.DirectoryPath}");
                return filesToCacheList;
            }

            // Example: pattern "^inv" keeps "C:\drop\INV_01.csv" but not "C:\drop\old_inv.csv".
            var matchingFiles = GetFilesMatchingConfiguredPattern(fileList, this.Config.FileMatchRegex);

            foreach (var matchingFile in matchingFiles)
            {
                // For that path, Name is "INV_01.csv" and Extension is ".csv"; Extension is empty
                // when the name has no dot.
                var fileInfo = new FileInfo(matchingFile);

                int id;
                try
                {
                    // A failure while reading or uploading a file is logged per file, and that
                    // file is left in place for the next run.
                    id = await PostFile(fileInfo.Name, File.ReadAllBytes(matchingFile));
                }
                catch (Exception e)
                {
                    Logger.Error($"An error occurred while uploading the file: {matchingFile}", e);
                    continue;
                }

                filesToCacheList.Add(new
                {
                    type = "upsert",
                    data = new
                    {
                        file_name = fileInfo.Name,
                        file_type = fileInfo.Extension,
                        uploaded_file_id = id,
                        service_instance_id = this.ServiceConfigurationBase.Id
                    }
                });

                // Runs only after a successful upload and sits outside the try, so an exception
                // here leaves GetDataAsync and the records gathered so far are not returned.
                File.Delete(matchingFile);
            }

            return filesToCacheList;
        }
        /// <summary>
        /// Same rule as the FTP reader: empty is rejected, '^' matches all, and compiling against
        /// an empty string catches bad syntax before any file is touched.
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
        /// Tests each bare name case-insensitively and returns the matching full paths in input
        /// order.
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
        public Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(new SystemInterfaceDataObjectPointer(FilesDataObjectCacheEndpoint));
        }

        /// <summary>
        /// Throws HttpRequestException for a non-success status, and fails on an empty or non-array
        /// response; GetDataAsync catches each of these per file.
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
            response.EnsureSuccessStatusCode();

            JToken responseObject = JsonConvert.DeserializeObject<JToken>(await response.Content.ReadAsStringAsync());
            return (int)responseObject.First()["Id"];
        }
    }
}
