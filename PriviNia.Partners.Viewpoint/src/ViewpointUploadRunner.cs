/*
 * Reads records from a Viewpoint database and pushes them to the platform API in batches, with
 * each record kind switched on or off by ViewpointUploadConfig. RunAsync builds the database
 * reader and notification builder if a constructor left them null, raises the real-time event,
 * then runs ReadAndUploadRecords. That method posts company group configurations first, then
 * phases, vendors, firms, job phases, equipment categories and equipment, then reads jobs,
 * employees and customers before uploading them as customers, employees, jobs. Key ids found on
 * equipment and jobs are carried forward so that referenced jobs, employees and customers are
 * fetched even if the main queries skip them. Dealer and project manager mapping failures can
 * produce notifications when the notification config is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.Models;
using Newtonsoft.Json;

namespace PriviNia.Partners.Viewpoint
{
    /// <summary>
    /// The attribute pairs this runner with ViewpointUploadConfig, the same type RunAsync later
    /// requests through ConfigurationAs.
    /// </summary>
    [ServiceRunner("Viewpoint Upload", typeof(ViewpointUploadConfig))]
    public class ViewpointUploadRunner : IServiceRunner, IRealTimeServiceRequestPublisher
    {

        /// <summary>
        /// Not readonly because RunAsync assigns it when the importing constructor has left it
        /// null.
        /// </summary>
        private ViewpointDatabaseReader dbReader;
        private readonly IPriviNiaApiCommunicator priviNiaCommunicator;
        private readonly ServiceConfigurationBase _serviceConfiguration;
        private readonly Guid _jobId;
        /// <summary>
        /// Replaced by a new VelrilinLogger at the start of every RunAsync, so a logger passed to
        /// the second constructor is only used until then.
        /// </summary>
        private ILogger log;
        /// <summary>
        /// Null after the importing constructor until RunAsync builds it, and both mapping
        /// notification paths read notifier.config.
        /// </summary>
        private VpNotificationBuilder notifier;

        /// <summary>
        /// Composition supplies the communicator, configuration and job id by contract name; the
        /// reader, notifier and logger stay null here and are created in RunAsync.
        /// </summary>
        [ImportingConstructor]
        public ViewpointUploadRunner([Import("apiCommunicator")] IPriviNiaApiCommunicator priviNiaCommunicator, [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId)
        {
            this.priviNiaCommunicator = priviNiaCommunicator;
            _serviceConfiguration = serviceConfiguration;
            _jobId = jobId;

        }
        /// <summary>
        /// Takes the reader, notification builder and logger ready-made, so RunAsync skips building
        /// them; _jobId keeps its default value on this path.
        /// </summary>
        public ViewpointUploadRunner(IPriviNiaApiCommunicator priviNiaCommunicator, ServiceConfigurationBase serviceConfiguration, ViewpointDatabaseReader dbReader, VpNotificationBuilder notificationBuilder, ILogger log)
        {
            this.log = log;
            this.priviNiaCommunicator = priviNiaCommunicator;
            _serviceConfiguration = serviceConfiguration;
            notifier = notificationBuilder;
            this.dbReader = dbReader;
        }
        public async Task RunAsync()
        {
            var orgId = _serviceConfiguration.Organization.Id;
            // Set before anything else in the run because BuildNotificationBuilder and the
            // database reader both receive the current log field.
            log = new VelrilinLogger(typeof(ViewpointUploadRunner), orgId);

            ViewpointUploadConfig connectorConfig = _serviceConfiguration.ConfigurationAs<ViewpointUploadConfig>();
            var logContext = new LogContext(){jobid = _jobId.ToString(), OrganizationId = orgId};
            if (dbReader == null)
            {
                // Not instantiated in constructor, build db reader from config
                dbReader = new ViewpointDatabaseReader(
                    connectorConfig,
                    connectorConfig.ViewPointDbConnectionString,
                    _serviceConfiguration.Organization.Id,
                    log
                );
            }
            // Built from the raw Configuration JSON string rather than the typed connectorConfig,
            // which BuildNotificationBuilder deserializes again.
            if (notifier == null) {
                notifier = BuildNotificationBuilder(_serviceConfiguration.Organization.Id, _serviceConfiguration.Service.Id, _serviceConfiguration.Configuration, logContext);
            }
            // Raised before any upload starts, and raised even when EnableRealTime is false so
            // subscribers also receive a disable request.
            SetUpRealTimeRunner(_serviceConfiguration,connectorConfig.EnableRealTime,logContext);

            await ReadAndUploadRecords(connectorConfig, _jobId, orgId);

        }


        public VpNotificationBuilder BuildNotificationBuilder(int organizationId, int serviceId, string connectorConfig, LogContext logContext)
        {
            // Only NotificationConfig is kept from the deserialized object; the builder also gets
            // the log field, so RunAsync must have set it first.
            ViewpointUploadNotificationConfig notificationConfig = JsonConvert.DeserializeObject<ViewpointUploadConfig>(connectorConfig).NotificationConfig;
            return new VpNotificationBuilder(organizationId, serviceId, notificationConfig, log, logContext);
        }

        private async Task ReadAndUploadRecords(ViewpointUploadConfig connectorConfig, Guid jobId, int organizationId)
        {
            var logContext = new LogContext(){jobid = jobId.ToString(),OrganizationId = organizationId};
            // Company group configurations are converted with the organization id and posted
            // before any record upload.
            var vpCompanyGroups = dbReader.GetCompanyGroupConfigurations();
            // Select is lazy, so the conversion runs only when UploadGroupConfiguration's post
            // enumerates the sequence.
            var companyGroups = vpCompanyGroups.Values.Select(v => v.ToCompanyGroupConfiguration(organizationId));
            await UploadGroupConfiguration(companyGroups);

            // Upload phases
            if (connectorConfig.PhaseOptions != null && connectorConfig.PhaseOptions.UploadFromViewpoint)
            {
                log.Debug("Retrieving and Uploading Phase records ", null, logContext);
                var phases = dbReader.ReadPhaseList(logContext);

                // current phase criteria
                Func<Phase, bool> phasePredicate = p => !string.IsNullOrWhiteSpace(p.PhaseCode);
                // Phases whose code is null, empty or only whitespace are dropped, so a PhaseCode
                // of "  " is never uploaded.
                await UploadObjectsAsList(phases.Where(phasePredicate).ToList(), "Phases", logContext);
            }

            // upload vendors
            if (connectorConfig.VendorOptions != null && connectorConfig.VendorOptions.UploadFromViewpoint)
            {
                log.Debug("Retrieving and Uploading Vendor records ", null, logContext);
                var vendors = dbReader.ReadVendorList(logContext, connectorConfig.VendorOptions);
                await UploadObjectsAsList( vendors, "Vendors", logContext);
            }

            // Upload Firms
            if (connectorConfig.FirmOptions != null && connectorConfig.FirmOptions.UploadFromViewpoint)
            {
                log.Debug("Retrieving and Uploading Firm records", null, logContext);
                var firms = dbReader.ReadFirmList(logContext, connectorConfig.FirmOptions);
                await UploadObjectsAsList( firms, "Firms", logContext);
            }

            // Job phases are governed by their own flag on PhaseOptions, independent of
            // UploadFromViewpoint for plain phases.
            if (connectorConfig.PhaseOptions != null && connectorConfig.PhaseOptions.UploadJobPhasesFromViewpoint)
            {
                log.Debug("Retrieving and Uploading JobPhase records ", null, logContext);
                var jobPhases = dbReader.ReadJobPhaseList(logContext, connectorConfig.PhaseOptions);
                await UploadObjectsAsList(jobPhases, "JobPhases", logContext);
            }

            // Upload equipment category
            if (connectorConfig.EquipmentCatOptions != null && connectorConfig.EquipmentCatOptions.UploadFromViewpoint)
            {
                log.Debug("Retrieving and Uploading Equipment Category records ", null, logContext);
                var equipmentCategoryList = dbReader.ReadEquipmentCategoryList(logContext, connectorConfig.EquipmentOptions);
                await UploadObjectsAsList(equipmentCategoryList, "EquipmentCategories", logContext);
            }

            // These lists carry key ids referenced by other records: equipment fills the job and
            // employee lists, and jobs fill the customer list, so their order in this method
            // matters.
            var additionalJobIds = new List<long>();
            var additionalEmployeeIds = new List<long>();
            var additionalCustomerIds = new List<long>();

            // Upload Equipment
            if (connectorConfig.EquipmentOptions != null && connectorConfig.EquipmentOptions.UploadFromViewpoint)
            {
                log.Debug("Retrieving and Uploading Equipment records ", null, logContext);
                // ReadEquipment may also send a dealer mapping notification, and an exception
                // while building it ends the whole run.
                var equipment = ReadEquipment(connectorConfig, logContext);
                await UploadObjectsAsList(equipment, "Equipment", logContext);
                // Add the job keyIds found in the equipment to a separate list as these may not otherwise be included in the job upload but are needed when uploading to TraxTrac
                additionalJobIds.AddRange(equipment
                    .Where(e => e.JobKeyID != null)
                    .Select( e => (long)(e.JobKeyID ?? 0))
                    .Distinct()
                );
                // Add the employee keyIds found in the equipment to a separate list as these may not otherwise be included in the employee upload but are needed when uploading to TraxTrac
                additionalEmployeeIds.AddRange(equipment
                    .Where(e => e.EmployeeKeyID != null)
                    .Select( e => (long)(e.EmployeeKeyID ?? 0))
                    .Distinct()
                );

            }



            // Upload Jobs
            List<Job> jobs = null;
            // All three lists are read before any is uploaded, so the later upload blocks depend
            // on these variables being set by the matching read block.
            List<Employee> employees = null;
            List<Customer> customers = null;
            var employeeOptions = connectorConfig.EmployeeOptions;
            var customerOptions = connectorConfig.CustomerOptions;
            var jobOptions = connectorConfig.JobOptions;
            if ( jobOptions != null && jobOptions.UploadFromViewpoint )
            {
                log.Debug("Retrieving Job records.", null, logContext);
                jobs = dbReader.ReadJobList(logContext, jobOptions);
                // Add any additional job ids from the equipment
                var extraKeyIds = additionalJobIds.Except( jobs.Select( j => j.KeyId )).ToList();
                // Except removes keys already read and any duplicates; with additional ids {5, 9}
                // and jobs keyed {5, 7}, only 9 is fetched by the second read.
                if ( extraKeyIds.Any() ) {
                    // Jobs appended here feed the customer id collection below, so customers
                    // referenced only by equipment-linked jobs are fetched too.
                    jobs.AddRange(dbReader.ReadJobList(logContext, jobOptions, extraKeyIds));
                }
                // Add customers referenced by the jobs to the list of those keys to upload
                additionalCustomerIds.AddRange(jobs
                    .Where(e => e.CustomerKeyId != null)
                    .Select( e => (long)(e.CustomerKeyId ?? 0))
                    .Distinct()
                );
            }

            // Upload Employees
            if ( employeeOptions != null && employeeOptions.UploadFromViewpoint )
            {
                log.Debug("Retrieving Employee records.", null, logContext);
                employees = dbReader.ReadEmployeeList(logContext, employeeOptions);
                // Only equipment supplies extra employee ids; if equipment upload is off the list
                // is empty and no second read happens.
                var extraKeyIds = additionalEmployeeIds.Except( employees.Select( j => j.KeyId )).ToList();
                if ( extraKeyIds.Any() ) {
                    employees.AddRange(dbReader.ReadEmployeeList(logContext, employeeOptions, extraKeyIds));
                }
            }

            // Upload Customers
            if ( customerOptions != null && customerOptions.UploadFromViewpoint )
            {
                log.Debug("Retrieving Customer records.", null, logContext);
                customers = dbReader.ReadCustomerList(logContext, customerOptions);
                // Customer ids come only from jobs, so with job upload disabled this second read
                // never runs.
                var extraKeyIds = additionalCustomerIds.Except( customers.Select( j => j.KeyId )).ToList();
                if ( extraKeyIds.Any() ) {
                    customers.AddRange(dbReader.ReadCustomerList(logContext, customerOptions, extraKeyIds));
                }
            }

            // Upload any retrieved Customers first
            if ( customerOptions != null && customerOptions.UploadFromViewpoint) {
                // Customers and employees go up before jobs because the jobs reference those
                // records.
                log.Debug("Uploading Customer records ", null, logContext);
                await UploadObjectsAsList(customers, "Customers", logContext);
            }

            // Upload any retrieved Employees
            if ( employeeOptions != null && employeeOptions.UploadFromViewpoint) {
                log.Debug("Uploading Employee records ", null, logContext);
                await UploadObjectsAsList(employees, "Employees", logContext);
            }
            // Upload jobs last as they have referenced employee and customer records
            if ( jobOptions != null && jobOptions.UploadFromViewpoint) {
                // Uploaded last, and the project manager notification runs only after the job
                // upload has finished.
                log.Debug("Uploading Job records ", null, logContext);
                await UploadObjectsAsList(jobs, "Jobs", logContext);

                // Try to send notification if there are job project manager mapping failures
                NotifyOfProjectManagerMappingFailures(connectorConfig, logContext);
            }


        }

        private async Task UploadGroupConfiguration(IEnumerable<CompanyGroupConfiguration> groupConfig)
        {
            // Uses Organization_Id from the configuration while the rest of the run reads
            // Organization.Id.
            var urlRelativePath = $"api/Organization/{_serviceConfiguration.Organization_Id}/Partners/Viewpoint/CompanyGroupConfigs";
            await priviNiaCommunicator.PostAsync(
                urlRelativePath,
                groupConfig
            );
        }

        public void NotifyOfProjectManagerMappingFailures(ViewpointUploadConfig config, LogContext logContext) {
            try
            {
                // JobOptions is only dereferenced here after the caller has already checked it is
                // non-null; both flags must be true for any database read.
                if (config.JobOptions.ManagersArePeopleToo && notifier.config.IsActive) {
                    // Since upload criteria does not restrict EmployeeCode to non-null values,
                    // a null EmployeeCode is also treated as a failed mapping
                    var failedProjManMappings = dbReader.ReadProjectManagerList()
                        .Where(p => (p.EmployeeCode == null || p.EmployeeCode == 0))
                        .ToList();
                    // A null result means there is nothing to report, and no notification is sent.
                    var notification = notifier.NotifyFailedProjManMappings(failedProjManMappings, logContext);
                    if (notification != null)
                    {
                        priviNiaCommunicator.SendNotification(notification);
                    }
                }
            } catch (Exception e) {
                // Every exception here is logged and swallowed, so a failed notification never
                // stops or fails the run after jobs are uploaded.
                log.Error("Error generating and sending Project Manager mapping notification: " + e.Message, e, logContext);
            }
        }

        // Read from dbReader, send notification when it fails, return result of read
        public List<Equipment> ReadEquipment(ViewpointUploadConfig config, LogContext logContext) {
            // The equipment list is returned unchanged whether or not a notification is built or
            // sent.
            var equipment = dbReader.ReadEquipmentList(logContext,config.EquipmentOptions);
            if (config.EquipmentOptions.MapDealersToVendors && notifier.config.IsActive)
            {
                try
                {
                    // Candidates are owned equipment (status "O") with a non-blank dealer name but
                    // no vendor resolved in LeasedFromVendor.
                    var notification = notifier.NotifyFailedDealerMappings(equipment
                        .Where(e => !string.IsNullOrWhiteSpace(e.PurchasedFrom) && e.OwnershipStatus == "O" && e.LeasedFromVendor == null)
                        .ToList(),
                        logContext
                    );
                    if (notification != null)
                    {
                        try {
                            // A send failure is logged and swallowed here so it cannot reach the
                            // outer catch and abort the run.
                            priviNiaCommunicator.SendNotification(notification);
                        } catch (Exception e) {
                            log.Error("Error sending Equipment Dealer mapping notification: " + e.Message, e, logContext);
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("Error generating and sending Equipment Dealer mapping notification: " + e.Message, e, logContext);
                    // Failures while building the notification are logged and rethrown, so they
                    // stop ReadEquipment and the upload that called it.
                    throw;
                }
            }
            return equipment;
        }

        public event EventHandler<RealTimeServiceEventArgs> RealTimeServiceRequestReceived;
        protected virtual void OnRealTimeServiceRequestReceived(RealTimeServiceEventArgs e)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null reference.
            EventHandler<RealTimeServiceEventArgs> handler = RealTimeServiceRequestReceived;
            handler?.Invoke(this, e);
        }

        public void SetUpRealTimeRunner(ServiceConfigurationBase scb, bool enable, LogContext logContext = null)
        {
            if(enable) {log.Info("Creating and launching RealTimeServiceRequest for Viewpoint Upload", null, logContext);}
            // A new ViewpointRealTimeUploader is built on every call, sharing this runner's
            // communicator and the passed configuration.
            OnRealTimeServiceRequestReceived(new RealTimeServiceEventArgs()
            {
                enable = enable,
                OrganizationId = scb.Organization.Id,
                OrganizationName = scb.Organization.OrganizationName,
                ServiceId = scb.Service.Id,
                RecurringServiceRunner = new ViewpointRealTimeUploader(priviNiaCommunicator, scb)
            });
        }

        // Generic function for uploading
        private async Task UploadObjectsAsList<T>(List<T> objectsToUpload, string objectName, LogContext logContext, int uploadThreshold = 500)
        {
            // The name is checked first because it is inserted into the request URL and the log
            // messages.
            if (string.IsNullOrWhiteSpace(objectName)) {
                throw new ArgumentNullException(nameof(objectName), "Error uploading from Viewpoint: missing objectName");
            }
            // A null or empty list logs that nothing was received and makes no API call.
            if (objectsToUpload != null && objectsToUpload.Any())
            {
                var totalCount = objectsToUpload.Count;
                var uploadStart = 0;
                var errorCount = 0;
                log.DebugFormat(logContext, "Uploading {0}. Total count: {1}, Threshold: {2}", objectName,totalCount, uploadThreshold);
                // Batches cover inclusive index ranges; with 1203 items and the default threshold
                // of 500 the ranges are 0–499, 500–999 and 1000–1202.
                while (uploadStart <= totalCount - 1) {
                    // Math.Min clips the last batch to the final index, so the third batch above
                    // holds 203 items.
                    var uploadEnd = Math.Min(uploadStart + (uploadThreshold - 1), totalCount - 1);
                    try {
                        var upload = objectsToUpload.GetRange(uploadStart, uploadEnd - uploadStart + 1);
                        // The URL is built from the object name, so "Jobs" is sent to
                        // api/Viewpoint/JobsList/.
                        await priviNiaCommunicator.PutAsync($"api/Viewpoint/{objectName}List/", upload);
                    } catch (Exception e) {
                        log.Error($"Error uploading {objectName} Upload range was {uploadStart} to {uploadEnd}. Continuing Upload starting at {uploadEnd + 1}.", e, logContext);
                        // A failed batch counts all its items as errors and the loop moves on to
                        // the next range instead of stopping.
                        errorCount += (uploadEnd - uploadStart + 1);
                    }
                    // The end is logged as uploadEnd + 1, an exclusive bound, and the line is
                    // written even after a failed batch.
                    log.DebugFormat(logContext, "Uploaded range {0} to {1} of {2}.", uploadStart, uploadEnd + 1, objectName);
                    uploadStart = uploadEnd + 1;
                }

                // The success count is the total minus the sizes of failed batches; with 1203
                // items and the middle batch failing it reports 703 out of 1203.
                log.InfoFormat(logContext, "Completed upload of {0}. {1} out of {2} were successfully uploaded.", objectName, (totalCount - errorCount), totalCount);
            }
            else
            {
                log.InfoFormat(logContext, "Recieved no {0} to upload", objectName);
            }
        }


    }

}
