/*
 * Runs as a service-runner job that builds a Timberline ODBC connection string from the download
 * config, then creates the ODBC client, mapper and logger that every later step depends on. After
 * that setup, RunAsync calls UpdateObjects, which pulls commitment records from the API, maps them
 * to ODBC models and writes them to Timberline when commitment updating is enabled. The employee
 * path takes employees from the API, inserts or updates each one in Timberline and posts its Id
 * back. It then saves each employee's attachments to disk and appends the saved paths to that
 * employee's pipe-separated file links in Timberline.
 */
using AutoMapper;
using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Odbc;
using PriviNia.Partners.Sage300Cre.Odbc.Client;
using PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity.Core.Objects;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using System.Linq;
using System.IO;

namespace PriviNia.Partners.Sage300Cre
{
    /// <summary>
    /// The attribute ties this runner to its download and system config types, so Config below is a
    /// Sage300CreDownloadConfig.
    /// </summary>
    [ServiceRunner(@"Sage300Cre Downloader - Connector Service",
        typeof(Sage300CreDownloadConfig),
        typeof(Sage300CreSystemConfig))]
    public class Sage300CreDownloaderConnector : ServiceRunner<Sage300CreDownloadConfig>
    {
        private Sage300CreMessagingClient XmlMessagingClient { get; set; }
        private IMapper Mapper { get; set; }
        private Sage300CreLogger SageLogger { get; set; }
        /// <summary>
        /// Client, Mapper and SageLogger stay null until RunAsync sets them, so every other method
        /// here relies on RunAsync having run its setup first.
        /// </summary>
        private Sage300CreOdbcClient Client { get; set; }
        private string ConnectionString { get; set; }
        private Sage300CreOdbcConfig OdbcConfig { get; set; }

        /// <summary>
        /// MEF resolves each parameter by its contract name, so the exporting side must use
        /// "serviceConfiguration", "apiCommunicator" and "jobId" exactly.
        /// </summary>
        [ImportingConstructor]
        public Sage300CreDownloaderConnector(
            [Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")]IPriviNiaApiCommunicator apiCommunicator,
            [Import("jobId")] Guid jobId)
            : base(serviceConfiguration, jobId)
        {
            ApiCommunicator = apiCommunicator;
        }
        /// <summary>
        /// Values are inserted as they are, without quoting. Example: ("X", "C:\data", "u", "p")
        /// gives "DSN=X;DBQ=C:\data;UID=u;PWD=p;".
        /// </summary>
        public string GetConnectionString(string dataSourceName, string dbq, string username, string password)
        {
            return $"DSN={dataSourceName};DBQ={dbq};UID={username};PWD={password};";
        }
        private IPriviNiaApiCommunicator ApiCommunicator { get; }
        public override async Task RunAsync()
        {
            // The connection string must exist before the client is built, because the client
            // receives it only through OdbcConfig.
            ConnectionString = GetConnectionString(
                dataSourceName: Config.DataSourceName,
                dbq: Config.Dbq,
                username: Config.Sage300CreUserConfig.Username,
                password: Config.Sage300CreUserConfig.Password);

            OdbcConfig = new Sage300CreOdbcConfig
            {
                TimberlineConnectionString = ConnectionString
            };
            // The client logs through the base Log.Debug, so its messages do not depend on the
            // verbose flag that gates SageLogger.
            Client = new Sage300CreOdbcClient(OdbcConfig, logger: m => Log.Debug(m));
            
            // Maps objects as returned by the API
            // When used, maps `Source` => `Destination`
            try
            {
                Mapper = Sage300CreMapper.GetMapper();
                // The verbose flag is null when Config or its debug options are missing, and
                // SageLogger then writes nothing, because only true enables its output.
                SageLogger = new Sage300CreLogger(logger: Log, loggerPrefix: "Sage300CreDownloaderConnector", verboseLogging: Config?.Sage300CreDebugOptions?.VerboseLogging);
                SageLogger.SageDebug($"Running RunAsync");
            }
            catch(Exception e)
            {
                // SageLogger may not exist at this point, so the base Log is used. The rethrow
                // still fails the job.
                Log.Error("Error building SageLogger");
                Log.Error($"{e.Message}");
                Log.Error($"{e}");
                throw;
            }

            SageLogger.SageDebug("Executing download method");
            try
            {
                await UpdateObjects();
            }
            catch(Exception e)
            {
                // These lines appear only when verbose logging is true. The bare throw keeps the
                // original stack trace and makes RunAsync fail.
                SageLogger.SageError("Error running UpdateObjects");
                SageLogger.SageError($"{e.Message}");
                SageLogger.SageError($"{e}");
                throw;
            }
            SageLogger.SageDebug("Completed download method");
        }

        /// <summary>
        /// Each employee is mapped to the ODBC model. A blank Id means the employee is inserted,
        /// otherwise it is updated. A failure logs the error and skips SetId for that employee
        /// only, and the loop continues. Attachments are handled once all employees are processed.
        /// </summary>
        private async Task EmployeeUpsert()
        {
            var timberlineEmployees = await GetFromObjectProcessor<Models.Timberline.PrmMasterEmployeeTm>("EmployeeDownload");
            foreach (var employee in timberlineEmployees)
            {
                try
                {
                    var odbcEmployee = Mapper.Map<Models.Timberline.PrmMasterEmployeeTm, PrmMasterEmployeeTm>(employee);
                    if (string.IsNullOrWhiteSpace(employee.Id))
                    {
                        Client.InsertTimberline(
                            new []
                            {
                                odbcEmployee
                            });
                        // After an insert the Employee code becomes the Id that SetId reports. For
                        // example, a new employee with Employee "E100" and a blank Id is posted
                        // back with Id "E100".
                        employee.Id = employee.Employee;
                    }
                    else
                    {
                        Client.UpdateTimberline(
                            new[]
                            {
                                odbcEmployee
                            });
                    }
                }
                catch(Exception e)
                {
                    Log.Error($"Failed to upsert Sage Employee SdbId: {employee.ServiceDbId}", e);
                    // Skipping SetId leaves the API record without an Id, so the next run treats
                    // it as an insert again.
                    continue;
                }
                await SetId(employee);
            }

            // Running after the loop lets newly inserted employees be found by the read of all
            // employees that follows.
            await AttachmentInsertEmployee();
        }
        /// <summary>
        /// Downloads each employee's attachments into a folder named after the employee under the
        /// configured directory and appends the saved paths to the employee's pipe-separated file
        /// links. Example: "C:\a\x.pdf" plus new file y.pdf for employee E1 becomes
        /// "C:\a\x.pdf|D:\att\E1\y.pdf".
        /// </summary>
        private async Task AttachmentInsertEmployee()
        {
            // All Timberline employees are read once and matched in memory. If the read fails, no
            // attachment is processed.
            var employeeResponse = Client.GetAllPrmMasterEmployeeTm();
            if (employeeResponse.Success)
            {
                var employeeAttachments = (await GetFromObjectProcessor<Models.Timberline.PrEmployeeAttachment>("GetEmployeeAttachmentRecords"))
                    ?.Where(x => !string.IsNullOrWhiteSpace(x.EmployeeSageId))?.ToList();
                if (employeeAttachments != null && employeeAttachments.Any())
                {
                    // Grouping by employee means each employee's link list is rebuilt and written
                    // back once, after all of their attachments.
                    var tasks = employeeAttachments.GroupBy(x => x.EmployeeSageId);
                    foreach (var attachmentGroup in tasks)
                    {
                        // Ensures there is only one employee
                        var employee = employeeResponse.Results.SingleOrDefault(x => x.Employee == attachmentGroup.Key);
                        if(employee == null)
                        {
                            Log.Error($"Unable to retrieve a matching employee from Sage for employee Id {attachmentGroup.Key}");
                            continue;
                        }
                        string fileLinks = employee.Employee_File_Links;
                        // A blank link field gives an empty list, otherwise the list holds one
                        // entry per '|' segment.
                        List<string> fileLinkArray = string.IsNullOrWhiteSpace(fileLinks) ? new List<string>() : fileLinks.Split('|').ToList();
                        foreach (var attachment in attachmentGroup)
                        {
                            // Duplicates are judged by file name alone, compared case-sensitively.
                            // An existing "C:\a\x.pdf" blocks a new "x.pdf" but not "X.pdf".
                            if (fileLinkArray.Any(x => Path.GetFileName(x) == attachment.FileName))
                            {
                                Log.Error($"An attachment with this name already exists. Employee Attachment SdbId: { attachment.ServiceDbId} Attachment Name: {attachment.FileName}");
                                continue;
                            }
                            // The bytes come through the POST overload below, one request per
                            // attachment.
                            var fileBytes = await GetFromObjectProcessor<byte[]>("GetEmployeeAttachmentBytes", attachment.ServiceDbId);
                            if (fileBytes == null)
                            {
                                Log.Error($"Could not retrieve attachemnt file from Velrilin Servers. Employee Attachment SdbId: { attachment.ServiceDbId }");
                                continue;
                            }
                            // A rooted file name or one containing ".." can make the combined path
                            // leave the attachment directory. The next check rejects such paths.
                            var filePath = Path.Combine(
                                Config.DefaultAttachmentDirectory,
                                attachmentGroup.Key,
                                attachment.FileName);
                            if (!IsInsideDirectory(Config.DefaultAttachmentDirectory, filePath))
                            {
                                Log.Error($"Attachment file name does not resolve to a file inside the attachment directory. Employee Attachment SdbId: { attachment.ServiceDbId} Attachment Name: {attachment.FileName}");
                                continue;
                            }
                            try
                            {
                                // Creates the employee's subfolder on first use. An existing
                                // folder is left as it is.
                                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                File.WriteAllBytes(
                                    filePath,
                                    fileBytes);
                            }
                            catch (Exception e)
                            {
                                Log.Error($"Attachment for object failed. You may need to attach the file manually.", e);
                                // Removes any partly written file. The continue leaves the link
                                // list without this path.
                                File.Delete(filePath);
                                continue;
                            }

                            // A path is added only after its bytes were written.
                            fileLinkArray.Add(filePath);
                            // Posts the attachment's download fields as they stand on the received
                            // record.
                            SetEmpoyeeAttachmentDownloadFields(attachment);
                        }

                        // The links are written back once per matched employee, even when no new
                        // file was saved.
                        employee.Employee_File_Links = string.Join("|", fileLinkArray);
                        Client.UpdateTimberline(new[] { employee });
                    }
                }
            }
        }

        /// <summary>
        /// Both paths are made absolute before comparing. The base gets exactly one trailing
        /// separator, so "D:\att" matches "D:\att\E1\y.pdf" but not "D:\attic\y.pdf". An empty base
        /// means the current directory, and the comparison ignores case.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string filePath)
        {
            var baseFull = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fileFull = Path.GetFullPath(filePath);
            return fileFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only commitments are handled, and only when CommitmentOptions.Update is exactly true.
        /// Null options skip the whole step.
        /// </summary>
        private async Task UpdateObjects()
        {
            if(Config?.CommitmentOptions?.Update == true)
            {
                var commitments = await GetFromObjectProcessor<Models.Timberline.JcmMasterCommitmentTm>("GetJcmMasterCommitmentTms");
                var odbcCommitments = MapObjects<Models.Timberline.JcmMasterCommitmentTm, Odbc.Models.Timberline.JcmMasterCommitmentTm>(commitments);
                Client.UpdateJcmMasterCommitmentTm(odbcCommitments);
                // Re-registers commitments under database "0" and table " ", which hold no rows,
                // so later reads of this type through this client return nothing.
                Client.TimberlineQueryMap.AddQueryFor<Odbc.Models.Timberline.JcmMasterCommitmentTm>(
                    "0",
                    " ");
            }
        }

        /// <summary>
        /// ToList makes the mapping run right away rather than when the result is first enumerated.
        /// </summary>
        private IEnumerable<TDestination> MapObjects<TSource, TDestination>(IEnumerable<TSource> sourceObjects)
            where TSource : Models.Sage300CreBase
        {
            return Mapper.Map<IEnumerable<TDestination>>(sourceObjects).ToList();
        }

        /// <summary>
        /// This GET overload returns the endpoint's full list for the organization.
        /// </summary>
        private Task<IEnumerable<T>> GetFromObjectProcessor<T>(string getMethod)
        {
            return ApiCommunicator.GetAsync<IEnumerable<T>>($"api/Organization/{OrganizationId}/Partners/Sage300Cre/{getMethod}");
        }
        /// <summary>
        /// This POST overload sends the ServiceDbId in the body and authenticates with the
        /// communicator's token as a bearer header. ApiCommunicator must be a
        /// PriviNiaApiCommunicator, or the cast throws InvalidCastException. Any non-success status
        /// throws HttpRequestException before the body is read.
        /// </summary>
        private async Task<T> GetFromObjectProcessor<T>(string getMethod, int serviceDbId)
        {
            // Get the API token from the API Communicator we imported
            var token = ApiCommunicator.GetToken();

            // Set up a new client that will talk to the API
            var client = new HttpClient();

            // Add the token to the Authorization header
            client.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");

            // RootUrl is joined by plain concatenation, so it must end with "/" for the path to
            // form correctly. A null config gives a relative URL.
            var url = ((PriviNiaApiCommunicator)ApiCommunicator).ApiConfig?.RootUrl;
            var response = await client.PostAsJsonAsync(
                url + $"api/Organization/{OrganizationId}/Partners/Sage300Cre/{getMethod}",
                    new Sage300CreObjectProcessor.EmployeeAttachmentDownloadParameter { ServiceDbId = serviceDbId }
                );
            // Throw if not successful
            response.EnsureSuccessStatusCode();

            // Return object
            return await response.Content.ReadAsAsync<T>();
        }

        /// <summary>
        /// Reports an attachment's download status back to the API, keyed by its ServiceDbId.
        /// </summary>
        private async Task SetEmpoyeeAttachmentDownloadFields(Models.Timberline.PrEmployeeAttachment emploeAttachment)
        {
            await ApiCommunicator.PostAsync(
                $"api/Organization/{OrganizationId}/Partners/Sage300Cre/{"SetEmployeeAttachmentDownload"}",
                new Sage300CreObjectProcessor.SetEmployeeAttachmentDownloadParameters
                {
                    ServiceDbId = emploeAttachment.ServiceDbId,
                    FileDownloadSuccess = emploeAttachment.FileDownloadSuccess,
                    FileDownloadErrorMessage = emploeAttachment.FileDownloadErrorMessage
                });
        }
        /// <summary>
        /// ObjectContext.GetObjectType turns an Entity Framework proxy type into its entity type,
        /// so the API receives the entity name rather than a proxy class name.
        /// </summary>
        private async Task SetId<T>(T sdbObject) where T : Models.Sage300CreBase
        {
            await ApiCommunicator.PostAsync(
                $"api/Organization/{OrganizationId}/Partners/Sage300Cre/{"SetId"}",
                new Sage300CreObjectProcessor.SetKeyParameters {
                    ServiceDbId = sdbObject.ServiceDbId,
                    Id = sdbObject.Id,
                    EntityTypeName = ObjectContext.GetObjectType(sdbObject.GetType()).Name
                });
        }
    }
}
