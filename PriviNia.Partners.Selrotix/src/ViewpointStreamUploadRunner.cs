/*
 * Runs an upload job that reads records from a SQL Server database and sends them to the
 * platform's partner API for one organization. RunAsync checks the configuration and connection
 * string, creates the database reader, loads integration subscriptions, enforces shared phase and
 * vendor groups when required, hands off to ReadAndUploadRecords, and then saves run timestamps.
 * Later helpers depend on the reader and notifier that RunAsync assigns, so they need RunAsync to
 * have run first. Attachments are fetched from disk or an attachment database and posted first as
 * a file and then as a record. UploadObjectsAsList trims code fields in place, can drop unchanged
 * records, and passes the rest to zip upload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using PriviNia.Core;
using PriviNia.Processors.ServiceRunners.Upload;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Extensions;

namespace PriviNia.Partners.Selrotix
{
    using Polly;
    using System.Data;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Reflection;
    using System.Transactions;
    using System.Web;

    [ServiceRunner("Selrotix Stream Upload", typeof(ViewpointStreamUploadConfig), typeof(ConnectionAndStandardConfigs))]
	public partial class ViewpointStreamUploadRunner : ConnectorUploadServiceRunner<ViewpointStreamUploadConfig, ConnectionAndStandardConfigs>, IRealTimeServiceRequestPublisher
	{
        public const string ServiceName = "Selrotix Stream Upload";
	    /// <summary>
	    /// Null until RunAsync builds it, so every method that reads from the database relies on
	    /// RunAsync having run first.
	    /// </summary>
	    internal ViewpointDatabaseReader dbReader;
	    private readonly IPriviNiaApiCommunicator priviNiaCommunicator;
        private const string ObjectProcessorName = "Selrotix";
	    /// <summary>
	    /// Built once per instance with the logger and organization id, and used only in delta mode
	    /// to drop records that have not changed.
	    /// </summary>
	    private readonly ViewpointUploadFilter ViewpointUploadFilter;
		/// <summary>
		/// Set to true only when the configuration asks to limit the upload to synced projects and
		/// a matching active subscription exists.
		/// </summary>
		private bool _procoreIntegrationSyncedProjectUploadFlag;
		private JobFilterParameters[] ProcoreSyncedJobArray;
		private readonly ServiceConfigurationBase _serviceConfiguration;
		private readonly Guid _jobId;
		private ILogger log;
		/// <summary>
		/// Assigned at the start of RunAsync; the notification helpers read its config, so they
		/// fail if they are called before then.
		/// </summary>
		private VpNotificationBuilder notifier;
		/// <summary>
		/// The placeholder receives either "phase" or "vendor", so both checks in RunAsync share
		/// one message.
		/// </summary>
		private const string CompanyConfigGroupEnforcementErrorMessage = "Not all configured companies use the same {0} group";

        /// <summary>
        /// Each parameter is filled from a named composition export rather than by its type.
        /// </summary>
        [ImportingConstructor]
        public ViewpointStreamUploadRunner(
            [Import("apiCommunicator")] IPriviNiaApiCommunicator priviNiaCommunicator,
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("systemConfiguration")] SystemConfiguration systemConfiguration,
			[Import("jobId")] Guid jobId)
            : base(serviceConfiguration, systemConfiguration, jobId, priviNiaCommunicator, ObjectProcessorName)
        {
            // Holds integration state whose Rfirst and Rsince values are stamped and saved at the
            // end of every run that gets past the early checks.
            IntConfig = new IntegrationConfigHack();
            this.priviNiaCommunicator = priviNiaCommunicator;
			_serviceConfiguration = serviceConfiguration;
			_jobId = jobId;
			this.log = Log;
			this.ViewpointUploadFilter = new ViewpointUploadFilter(Log, OrganizationId);
        }

	    IntegrationConfigHack IntConfig { get; set; }
		
		public override async Task RunAsync()
        {
            var connectorConfig = Config;
			// Cleared at the start of each run so a reused instance does not keep the flag from an
			// earlier run.
			_procoreIntegrationSyncedProjectUploadFlag = false;

			log.Info("Selrotix stream upload service started", null, null);

			// Notification initialization
			notifier = BuildNotificationBuilder(OrganizationId, 2, connectorConfig.ToJson(), null);

			log.Info($"Using Viewpoint {ViewpointDatabaseReader.ViewpointVersion}", null, null);
			log.Info($"Standard Options: {connectorConfig.StandardOptions.ToJson()}", null, null);
			log.Info($"Base Organization Ids: {connectorConfig.StandardOptions.CoreOrganization_ids.ToJson()}", null, null);
			log.Info($"Config singular Organization Id: {connectorConfig.StandardOptions.Organization_id}", null, null);
			log.Info($"OrganizationDetails: {Config.ToJson()}");
            
			// A zero organization id ends the run before any database or API work, and also before
			// the timestamps are saved.
			if (connectorConfig.StandardOptions.Organization_id == 0)
				return;

            // When SystemConfig is null, the null-conditional makes the string null, so the check
            // below throws instead of a later connection attempt failing.
            var connectionString = SystemConfig?.ConnectionConfig.GetFullConnectionString();
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new MissingFieldException("Please specify the Viewpoint connection string in the system configuration.");
            }

            // At least one default company must be configured; the `!= true` also catches a null
            // SystemConfig, null GroupConfigs or null company list.
            if (SystemConfig == null || SystemConfig.GroupConfigs?.DefaultCompany?.Any() != true)
            {
                throw new MissingFieldException("");
            }

            dbReader = new ViewpointDatabaseReader(SystemConfig.GroupConfigs, connectionString, _serviceConfiguration.Organization.Id, log);

            // The subscriptions are fetched once and reused for the filter check, IntConfig.Init
            // and group enforcement.
            var integrations = await ApiCommunicator.GetIntegrationSubscriptionAsync(OrganizationId);

            // Comparing with `== true` treats a missing Config or a missing options object as
            // false, so the filter stays off.
            if (Config?.ProcoreConfigrationOptions?.FilterForProcoreSyncedProjectsOnly == true)
            {
                if (!integrations.Any(x=> x.Active && (x.Integration.TargetSystem.Name == "Procore" || x.Integration.SourceSystem.Name == "Procore")))
                {
                    throw new Exception("The Procore to Viewpoint integration is not set up for this Organization yet.");
                }

                _procoreIntegrationSyncedProjectUploadFlag = true;
            }

            IntConfig.Init(integrations);

            // Any active subscription that names the system as source or target turns both
            // enforcement flags on, whatever the configuration said, for the rest of this run.
            if (integrations.Any(x=> x.Active && (x.Integration.TargetSystem.Name == "Procore" || x.Integration.SourceSystem.Name == "Procore")))
            {
                log.Info("Running as Procore integration. Enforcing phase and vendor group to be the same among all configured companies.");
                SystemConfig.GroupConfigs.EnforceSingleVendorGroup = true;
                SystemConfig.GroupConfigs.EnforceSinglePhaseGroup = true;
            }

            // The phase check runs before the vendor check; either failure logs and throws, so no
            // records are uploaded.
            if (SystemConfig.GroupConfigs.EnforceSinglePhaseGroup && !dbReader.DoAllCompaniesUseSamePhaseGroup())
            {
                log.Error(string.Format(CompanyConfigGroupEnforcementErrorMessage, "phase"));
                throw new Exception(string.Format(CompanyConfigGroupEnforcementErrorMessage, "phase"));
            }

            if (SystemConfig.GroupConfigs.EnforceSingleVendorGroup && !dbReader.DoAllCompaniesUseSameVendorGroup())
            {
                log.Error(string.Format(CompanyConfigGroupEnforcementErrorMessage, "vendor"));
                throw new Exception(string.Format(CompanyConfigGroupEnforcementErrorMessage, "vendor"));
            }

            // Upload errors are logged and swallowed here, so the timestamps below are still
            // stamped and saved after a failed upload.
            try
            {
                await ReadAndUploadRecords(connectorConfig, JobId, OrganizationId);
            }
            catch (Exception e)
            {
                log.Error("Error Uploading Viewpoint Data to Velrilin", e, null);
            }
			
            // The uppercase "HH" gives a 24-hour clock, so 01:00 and 13:00
            // produce different text.
            var now = DateTime.UtcNow.ToString("yyyy-MM-dd HH.mm.ss.fffffff");
            IntConfig.Rfirst = now;
            IntConfig.Rsince = now;
            PriviNia.Core.PriviNiaReader.SaveSafe(IntConfig);
            log.Info($"Done. rfirst: {IntConfig.Rfirst}");

            log.Info("Selrotix stream upload service completed", null, null);
        }

		
		/// <summary>
		/// Each dictionary entry passes its string value and int key to the reader. Attachments
		/// whose KeyId the API already holds are dropped, for example database ids 5, 6 and 7
		/// against stored id 6 leave 5 and 7 to post. A null KeyId never equals a stored id, so it
		/// is kept.
		/// </summary>
		private async Task GetAttachments(Dictionary<int, string> attachmentRecords)
		{
			foreach (var attachmentRecord in attachmentRecords)
			{
				var attachments = dbReader.GetHqAttachments(attachmentRecord.Value, attachmentRecord.Key);
				
				// The stored key list is fetched again on every loop pass, so it reflects
				// attachments posted for earlier entries.
				var sdbAttachments = (await GetFromAttachmentKeys("GetAttachmentKeyIds")).ToList();

				attachments = attachments.Where(a => sdbAttachments.All(b => b != a.KeyId)).ToArray();

				await PostAttachment(attachments);
			}
		}
	    
	    /// <summary>
	    /// Each attachment is posted in two steps: the file bytes first, to get a file id, then the
	    /// record that carries that id. A failure at any step is logged and the loop moves on, so
	    /// one bad attachment does not stop the batch.
	    /// </summary>
	    public async Task PostAttachment(HQAttachment[] attachments)
	    {
	        var attachmentSetting = GetAttachmentDatabaseSettings();

	        if (string.IsNullOrWhiteSpace(attachmentSetting.AttachmentDatabaseName) && string.IsNullOrWhiteSpace(SystemConfig.AttachmentDatabaseName))
	        {
	            throw new AttachmentDatabaseNameException("No Attachment Database Name Configuration was present within Viewpoint itself or the Velrilin Viewpoint System Configuration. Please add the name of this Viewpoint customers AttachmentDb to the System Config.");
	        }

            // A name in the system configuration takes priority over the name stored in the
            // database settings.
            string dbName = string.IsNullOrWhiteSpace(SystemConfig.AttachmentDatabaseName) ? attachmentSetting.AttachmentDatabaseName : SystemConfig.AttachmentDatabaseName;
            // The attachment database is reached with the server and credentials of the main
            // connection, using SQL authentication rather than a trusted connection.
            var connectionString = new ConnectionString()
            {
                Database = dbName,
                Password = SystemConfig.ConnectionConfig.Password,
                Server = SystemConfig.ConnectionConfig.Server,
                Username = SystemConfig.ConnectionConfig.Username,
                IsTrustedConnection = false
            }.GetFullConnectionString();

            foreach (var attachment in attachments)
            {
                // When attachments are kept on disk, a file missing at DocName is skipped
                // silently, with nothing logged.
                if (attachmentSetting.SaveToDatabase || File.Exists(attachment.DocName))
                {
                    var bytes = new byte[] { };
                    try
                    {
                        bytes = attachmentSetting.SaveToDatabase
                            ? GetFileBytesFromDatabase(attachment.KeyId.Value, connectionString)
                            : File.ReadAllBytes(attachment.DocName);
                    }
                    catch (Exception exception)
                    {
                        Log.Error($"Could not retrieve file bytes for Attachment: {attachment.OrigFileName}.", exception);
                        continue;
                    }

                    int fileId;
                    try
                    {
                        // The original file name is URL-encoded before it is sent as the upload
                        // name.
                        fileId = await PostFile(HttpUtility.UrlEncode(attachment.OrigFileName), bytes);
                    }
                    catch (Exception exception)
                    {
                        Log.Error($"Error posting attachment file to Velrilin API. Attachment: {attachment.OrigFileName}.", exception);
                        continue;
                    }
                    // These fields are set only after the file upload succeeds, so the record
                    // always points at an uploaded file id.
                    attachment.OrganizationId = OrganizationId;
                    attachment.UploadedFileId = fileId;
                    attachment.FileMovedFromUploadedFiles = false;
                    attachment.Download = false;

                    try
                    {
                        await PostInternal("SetAttachmentFile", attachment);
                    }
                    catch (Exception exception)
                    {
                        // At this point the file is already stored on the API side; only the
                        // linking record is missing.
                        Log.Error($"Error posting attachment Record to Velrilin API, Attachment File with Id: {fileId} was posted and may need to be cleaned up." +
                                  $" Attachment: {attachment.OrigFileName}.", exception);
                        continue;
                    }
                    

                    Log.Info($"Finished uploading Attachment: {attachment.OrigFileName}");
                }
            }
        }

	    /// <summary>
	    /// Opens its own connection using the reader's connection string and takes the first
	    /// settings row; First throws if the query returns no rows.
	    /// </summary>
	    private AttachmentDocManagementOptions GetAttachmentDatabaseSettings()
	    {
	        var attachmentDatabaseSettings = new AttachmentDocManagementOptions();
	        using (var connection = new SqlConnection(dbReader.ConnectionString))
	        {
	            connection.Open();

	            attachmentDatabaseSettings = connection.Query<AttachmentDocManagementOptions>(
	                    AttachmentDocManagementOptions.SqlQuery)
	                .ToList()
	                .First();
	        }

	        return attachmentDatabaseSettings;
	    }

	    /// <summary>
	    /// Reads the binary data column of the single attachment row, with the id bound as a
	    /// parameter rather than placed in the SQL text.
	    /// </summary>
	    private byte[] GetFileBytesFromDatabase(long attachmentId, string connectionString)
	    {
	        using (var connection = new SqlConnection(connectionString))
	        {
	            connection.Open();

	            var parameters = new DynamicParameters(new
	                {
	                    attachmentid = attachmentId
	                });

	            return connection.ExecuteScalar<byte[]>("SELECT AttachmentData FROM bHQAF WHERE AttachmentID = @attachmentid", parameters);
	        }
    }

        /// <summary>
        /// Entry point to upload supplied list of objects.
        /// </summary>
        public async Task UploadObjectsAsList<T>(IEnumerable<T> objectsToUpload, bool skipDiffy = false) where T : class
	    {
	        // The sequence is materialized once so it is not enumerated again; the same object
	        // instances are then trimmed in place.
	        var objectsToUploadArray = objectsToUpload as T[] ?? objectsToUpload.ToArray();
	        CleanAndSetCode(objectsToUploadArray);

            var objectProblem = false;
	        var objectType = typeof(T);

	        // Filtering happens only when the caller allows it and the stream mode is SendDeltas;
	        // otherwise every object is sent.
	        if (!skipDiffy)
            {
                if (Config.StreamUploadMode == StreamUploadMode.SendDeltas)
                {
                    try
                    {
                        // For example, 10 objects with 3 changes log "sending only 3 instead of
                        // 10" and upload 3; when the counts match, the original array is kept.
                        var result = ViewpointUploadFilter.FilterOutUnchanged(objectsToUploadArray).Cast<T>().ToArray();
                        var resultCount = result.Length;
                        var sourceCount = objectsToUploadArray.Length;
                        if (resultCount != sourceCount)
                        {
                            if (resultCount == 0)
                                Log.Info($"Filter applied - no changes detected for objects of type {objectType.Name}");
                            else
                                Log.Info($"Filter applied - sending only {resultCount} instead of {sourceCount}.");
                            objectsToUploadArray = result;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("An error occurred when attempting to filter out records.", e);
                        objectProblem = true;
                    }
                }
            }
            await UploadAsZipFiles(objectsToUploadArray, objectProblem);
        }

	    

        
	   

	    /// <summary>
	    /// Finds key ids the API holds for type T that are no longer active in the database for the
	    /// given companies or groups, and reports them as deleted. For example, API keys {1, 2, 3}
	    /// against active {2} post 1 and 3.
	    /// </summary>
	    private async Task SetDeletedRecordsForTable<T>(string tableName, string companyOrGroupFieldName, int[] configCompaniesOrGroups) where T : class
		{
			var activeKeyIds = dbReader.GetActiveKeyIds(tableName, companyOrGroupFieldName, configCompaniesOrGroups);

		    var allKeys = (await GetKeyIdSet<T>()).ToList();

            // An empty list on either side ends the method, so an empty active list from the
            // database marks nothing as deleted.
            if (!activeKeyIds.Any() || !allKeys.Any())
				return;

            allKeys = allKeys.Except(activeKeyIds).ToList();

            if (!allKeys.Any())
                return;

            await UploadNonActiveKeyIds<T>(allKeys);
		}

		public Task<IEnumerable<long>> GetFromAttachmentKeys(string objectName)
        {
            // The route is made from the organization id, the processor name and the endpoint name
            // passed in.
            return priviNiaCommunicator.GetAsync<IEnumerable<long>>($"api/Organization/{OrganizationId}/Partners/{ObjectProcessorName}/{objectName}");
        }

	    public Task<Dictionary<int, string>> GetAttachmentUidSdbIdDictionary(string objectName)
	    {
	        return priviNiaCommunicator.GetAsync<Dictionary<int, string>>($"api/Organization/{OrganizationId}/Partners/{ObjectProcessorName}/{objectName}");
	    }

	    /// <summary>
	    /// The endpoint name comes from the type name, so for T of Equipment the route ends in
	    /// GetEquipmentKeyIds.
	    /// </summary>
	    private Task<IEnumerable<long>> GetKeyIdSet<T>()
		{
			string objectType = typeof(T).Name;
			return priviNiaCommunicator.GetAsync<IEnumerable<long>>($"api/Organization/{OrganizationId}/Partners/{ObjectProcessorName}/Get{objectType}KeyIds");
		}
		
		private Task UploadNonActiveKeyIds<T>(IEnumerable<long> existingKeyIds) where T : class 
		{
			// GetObjectType resolves an Entity Framework proxy type to its entity type, so the
			// name sent is the entity's, not the proxy's.
			var entityTypeName = System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(typeof(T)).Name;
			var deletedKeyIdCollection = new ViewpointObjectProcessor.DeletedKeyIdCollection{EntityTypeName = entityTypeName, KeyIds = existingKeyIds};

			return priviNiaCommunicator.PostAsync($"api/Organization/{OrganizationId}/Partners/{ObjectProcessorName}/SetDeletedRecords", deletedKeyIdCollection);
		}

        /// <summary>
        /// Only HttpResponseException is logged before it is rethrown; other exceptions pass up
        /// without being logged here.
        /// </summary>
        private async Task PostInternal(string objectName, object obj)
		{
		    try
		    {
                await priviNiaCommunicator.PostAsync($"api/Organization/{OrganizationId}/Partners/{ObjectProcessorName}/{objectName}", obj);
		    }
		    catch (HttpResponseException e)
		    {
		        Log.Error($"An error occurred while uploading a {obj.GetType().Name} to the object processor.", e);
		        throw;
		    }
        }

		/// <summary>
		/// Uploads one named file, throws on a non-success status, and reads the Id of the first
		/// element of the JSON array that comes back.
		/// </summary>
		private async Task<int> PostFile(string fileName, byte[] file)
		{
			var uploadResult = await priviNiaCommunicator.UploadFilesAsync(new KeyValuePair<string, byte[]>[] {  new KeyValuePair<string, byte[]>(fileName, file) }, "Upload", 0, OrganizationId);
			uploadResult.EnsureSuccessStatusCode();

			var responseJson = await uploadResult.Content.ReadAsStringAsync();

			var requestResult = JsonConvert.DeserializeObject<JToken>(responseJson);
			var resultArray = requestResult.ToArray();

			return (int)resultArray.First()["Id"];
		}


        private void UploadGroupConfiguration(IEnumerable<CompanyGroupConfiguration> groupConfig)
        {
            // Builds the route from the organization id in the service configuration and posts it
            // through UploadStaticObject.
            var endpoint = "Organization/" + _serviceConfiguration.Organization_Id + "/Partners/Selrotix/CompanyGroupConfigs";
            priviNiaCommunicator.UploadStaticObject(groupConfig, endpoint);
        }

	    

	    #region Notification Helpers
	    /// <summary>
	    /// The notification settings come from the current Config; a null Config yields a null
	    /// settings argument.
	    /// </summary>
	    public VpNotificationBuilder BuildNotificationBuilder(int organizationId, int serviceId, string connectorConfig, LogContext logContext)
		{
			return new VpNotificationBuilder(organizationId, serviceId, Config?.NotificationConfig, log, logContext);
		}

        #endregion
        
        /// <summary>
        /// Selects project managers whose employee code is missing or zero and sends one
        /// notification, but only when the flag is set and notifications are active. Any error is
        /// logged and not rethrown.
        /// </summary>
        public void NotifyOfProjectManagerMappingFailures(bool managersArePeopleToo, LogContext logContext)
        {
	        try
	        {
		        if (managersArePeopleToo)
		        {
			        if (notifier.config.IsActive)
			        {
				        var pmEmployeeCodeMappingFail = dbReader.ReadProjectManagerList().Where(p => !p.EmployeeCode.HasValue || p.EmployeeCode == 0).ToList();
				        var notification = notifier.NotifyFailedProjManMappings(pmEmployeeCodeMappingFail, logContext);

				        if (notification != null)
					        priviNiaCommunicator.SendNotification(notification);
			        }
		        }
	        }
	        catch (Exception e)
	        {
		        log.Error("Error generating and sending Project Manager mapping notification: " + e.Message, e, logContext);
	        }
        }

	    /// <summary>
	    /// Uses only the equipment options from the wider upload configuration.
	    /// </summary>
	    public List<Equipment> ReadEquipment(ViewpointUploadConfig config, LogContext logContext)
        {
	        return ReadEquipment(config.EquipmentOptions, logContext);
        }

	    /// <summary>
	    /// The equipment list comes back unchanged in every case. Dealer mapping only decides
	    /// whether a notification is built for owned equipment ("O") that has a purchase source but
	    /// no leased-from vendor key.
	    /// </summary>
	    public List<Equipment> ReadEquipment(EquipmentOptions equipmentOptions, LogContext logContext)
		{
			var equipmentList = dbReader.ReadEquipmentList(logContext, equipmentOptions);

		    if (!equipmentOptions.MapDealersToVendors)
		        return equipmentList;

	        if (!notifier.config.IsActive)
		        return equipmentList;

	        try
	        {
	            var notification = notifier.NotifyFailedDealerMappings(equipmentList
		            .Where(e => !string.IsNullOrWhiteSpace(e.PurchasedFrom) && e.OwnershipStatus == "O"
		                && !e.LeasedFromVendorKeyId.HasValue).ToList(), logContext);

	            // An error while sending is logged and swallowed, while an error while building
	            // the notification is logged by the outer catch and rethrown.
	            if (notification != null)
		            try
		            {
			            priviNiaCommunicator.SendNotification(notification);
		            }
		            catch (Exception ex)
		            {
			            log.Error("Error sending Equipment Dealer mapping notification: " + ex.Message, ex, logContext);
		            }
	        }
	        catch (Exception e)
	        {
	            log.Error("Error generating and sending Equipment Dealer mapping notification: " + e.Message, e, logContext);
		        throw;
	        }
	        
	        return equipmentList;
		}

	    #region Filters

	    /// <summary>
	    /// For each property marked with the trim attribute, reads the property named by
	    /// OriginalCodeName, strips leading and trailing spaces, dashes and dots, and writes the
	    /// result to the marked property. A missing source property or a null value writes null.
	    /// </summary>
	    private void CleanAndSetCode<T>(IEnumerable<T> codeList) where T : class
	    {
	        var codeProperties = typeof(T).GetProperties()
	            .Where(a => Attribute.IsDefined(a, typeof(ViewpointTrimCodeAttribute))).ToArray();

	        foreach (var objectClass in codeList)
	        {
	            foreach (var codeProperty in codeProperties)
	            {
	                var originalCode = codeProperty.GetCustomAttribute<ViewpointTrimCodeAttribute>()
	                    .OriginalCodeName;
	                var code =
	                    typeof(T).GetProperty(originalCode)?.GetValue(objectClass)?.ToString();

	                // The loop repeats because one pass can uncover a new edge character, for
	                // example "A-." becomes "A-" on the first pass and "A" on the second.
	                while (!string.IsNullOrEmpty(code) && (code.EndsWith(" ") || code.EndsWith("-") ||
	                                                         code.EndsWith(".") || code.StartsWith(" ") ||
                                                             code.StartsWith("-") || code.StartsWith(".")))
                    {
	                    code = code.Trim();
	                    code = code.TrimEnd('-');
	                    code = code.TrimEnd('.');
	                    code = code.TrimStart('-');
	                    code = code.TrimStart('.');
	                }

	                codeProperty.SetValue(objectClass, code);
	            }
	        }
	    }

	    /// <summary>
	    /// Compiles and runs the script text with the Roslyn scripting API; the script sees the
	    /// objects through its globals and must return the filtered sequence. The script text is
	    /// logged before it runs.
	    /// </summary>
	    public Task<IEnumerable<T>> ApplyFilter<T>(IEnumerable<T> objects, string script)
        {
            log.Info($"Script detected - attempting to execute: {Environment.NewLine}{script}");
            var assembliesForScripts = GetAssembliesFromTypes(GetType(), typeof(ILogger), typeof(Enumerable), typeof(object),
                typeof(IList<>), typeof(ConformedBase), typeof(SqlGenerator.ITable));

            var options = ScriptOptions.Default.AddReferences(assembliesForScripts);

            var globals = new FilterScriptGlobals<T>(objects);

            return CSharpScript.EvaluateAsync<IEnumerable<T>>(script, options, globals);
        }

        protected virtual Assembly[] GetAssembliesFromTypes(params Type[] types)
	    {
	        // Distinct keeps an assembly shared by several of the listed types from being added as
	        // a reference more than once.
	        return types.Select(t => t.Assembly).Distinct().ToArray();
        }
        #endregion

        public event EventHandler<RealTimeServiceEventArgs> RealTimeServiceRequestReceived;
        protected virtual void OnRealTimeServiceRequestReceived(RealTimeServiceEventArgs e)
        {
            // The null-conditional call does nothing when no handler is subscribed.
            RealTimeServiceRequestReceived?.Invoke(this, e);
        }
    }
}
