/*
 * Reads records from a Viewpoint database through dbReader and sends them to the API through
 * ApiCommunicator, one entity type at a time. LoadConfigurationAndStart prepares a notifier and
 * then hands off to ReadAndUploadRecords, which runs a fixed sequence: customers, employees,
 * firms, PM jobs, submittals, RFIs, purchase orders, phases, job cost budgets and job cost
 * transactions, and, when _jtQueueJobRun is set, queue-job transactions and equipment. A combined
 * jobs list (finance jobs plus optional install and service jobs) is built first and shared by the
 * phase and budget steps. Most steps log and swallow upload failures, but the customer, employee
 * and job cost transaction uploads rethrow and end the run. ProcessTransactionsForCOManagement
 * separately adds task group metadata to job cost transactions read from a temp table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger.Models;
using PriviNia.Core.Extensions;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors.ServiceRunners.Upload;
using HQCo = PriviNia.Partners.Selrotix.Models.HQCo;
using Dapper;
using Polly;

namespace PriviNia.Partners.Selrotix
{
    /// <inheritdoc cref="ConnectorUploadServiceRunner{TRunnerOptions,TConfigType}"/>
    /// <summary>
    /// Viewpoint upload runner, will upload provided entities into viewpoint from integrate
    /// </summary>
    [ServiceRunner("Selrotix Stream Upload", typeof(ViewpointStreamUploadConfig),
        typeof(ConnectionAndStandardConfigs))]
    public partial class ViewpointStreamUploadRunner
        : ConnectorUploadServiceRunner<ViewpointStreamUploadConfig, ConnectionAndStandardConfigs>,
            IRealTimeServiceRequestPublisher
    {
        /// <inheritdoc />
        public override async Task LoadConfigurationAndStart()
        {
            var orgId = _serviceConfiguration.Organization_Id;
            var viewpointConfig = _serviceConfiguration.ConfigurationAs<ViewpointStreamUploadConfig>();
            var context = new LogContext {jobid = _jobId.ToString(), OrganizationId = orgId};

            // The notifier is built only when none exists yet, so one that is already set is kept
            // as it is.
            if (notifier == null)
            {
                notifier = BuildNotificationBuilder(_serviceConfiguration.Organization.Id,
                    _serviceConfiguration.Service.Id, _serviceConfiguration.Configuration,
                    context);
            }
            

            // Any exception that escapes the pipeline propagates to the caller. This includes the
            // rethrown customer, employee and transaction upload failures and the equipment filter
            // exception.
            await ReadAndUploadRecords(viewpointConfig, _jobId, orgId);
        }

        private async Task HandleEquipment(ViewpointStreamUploadConfig connectorConfig, int organizationId, Guid jobId,
            IEnumerable<Job> vpJobs, IEnumerable<JobFilterParameters> syncedJobs, Vendor[] vendors)
        {
            var equipmentOptions = connectorConfig.EquipmentOptions;
            var context = new LogContext { jobid = jobId.ToString(), OrganizationId = organizationId };

            // Standard equipment and proxy equipment are merged into one list so that a single
            // manifest and a single batch covers both sources.
            var equipment = new List<Models.Equipment>();
            var eqEquipment =
                await dbReader.GetEquipment().ConfigureAwait(false);
            equipment.AddRange(eqEquipment);
            var pxEquipment =
                await dbReader.GetProxyEquipment().ConfigureAwait(false);
            equipment.AddRange(pxEquipment);

            var equipmentUploadManifest = new EquipmentUploadManifest(equipment, equipmentOptions);
            // The batch uploader must be initialised before entities are uploaded and completed
            // afterwards. Only the completion step is guarded, so failures in InitAsync or
            // UploadEntitiesForBatchAsync propagate out of this method.
            var equipmentBatchUploader = new BatchIntegrateRecordUploader<Models.Equipment>(ApiCommunicator, log, jobId.ToString(), organizationId);
            await equipmentBatchUploader.InitAsync(this._serviceConfiguration.Service.Id, this._serviceConfiguration.ConfigurationAs<ViewpointStreamUploadConfig>());
            await equipmentBatchUploader.UploadEntitiesForBatchAsync(equipmentUploadManifest);
            try
            {
                await equipmentBatchUploader.CompleteAsync();                
            }
            catch (Exception e)
            {
                this.log.Error("Failed on batch uploader complete task in Equipment Entity", e,context);
            }
        }

        /// <summary>
        ///     This method queries the databse and uploads the entities to VM.
        /// </summary>
        /// <param name="connectorConfig"></param>
        /// <param name="jobId"></param>
        /// <param name="organizationId"></param>
        /// <returns></returns>
        private async Task ReadAndUploadRecords(ViewpointStreamUploadConfig connectorConfig, Guid jobId, int organizationId)
        {
            IEnumerable<CompanyGroupConfiguration> hqCos = dbReader.GetAllExplicitlyConfigCompanies()
                .Select(g => g.ToCompanyGroupConfiguration(organizationId));

            // The vendors are materialised once into an array because they are reused later by the
            // queue-job transaction and phase manifests.
            var vendors = (await dbReader.GetVendorGroups().ConfigureAwait(false)).ToArray();

            // The null-conditional makes this null when the API returns no filter data. The list,
            // possibly null, is passed to the install and service job options and checked again
            // before equipment filtering.
            var syncedJobKeyIds = (await ApiCommunicator.GetJobFilterData(organizationId).ConfigureAwait(false))?.ToList();
            // The jobs list accumulates finance jobs plus any generated install and service jobs
            // for phases and budgets. vpJobs stays separate because employees and the synced-job
            // filter use finance jobs only.
            var jobs = new List<Models.Job>();
            var vpJobs =
                await dbReader.GetFinanceJobAsync(connectorConfig.JobOptions).ConfigureAwait(false);

            // Put the kludge of mixing source data together here.
            jobs.AddRange(vpJobs);
            // This stays 0 unless AutoJobOptions is configured, in which case it becomes
            // FirmRecordNumber + 2. For example, a configured 5 yields 7, which is passed to the
            // firm upload.
            var firmRecordNo = 0;
            // AutoJobOptions gates both generated job sets. Install jobs are fetched and appended
            // before service jobs, and both receive the same synced key list.
            if (Config.AutoJobOptions != null)
            {
                log.Info("Uploading Install before PM Jobs");
                var installJobs = await GetInstallJobs(new PmConfigurationOptions
                {
                    PmRecordNumber = Config.AutoJobOptions.InstallPmJobRecordNumber,
                    SetJobToLaborOnly = Config.AutoJobOptions.InstallSetJobToLaborOnly,
                    JobIdPrefix = Config.AutoJobOptions.InstallJobIdPrefix,
                    JobDescriptionPrefix = Config.AutoJobOptions.InstallJobDescriptionPrefix,
                    SyncedJobKeyIds = syncedJobKeyIds
                }, organizationId).ConfigureAwait(false);

                jobs.AddRange(installJobs);

                log.Info("Uploading Service before PM Jobs");
                var serviceJobs = await GetServiceJobs(new PmConfigurationOptions
                {
                    PmRecordNumber = Config.AutoJobOptions.ServicePmJobRecordNumber,
                    SetJobToLaborOnly = Config.AutoJobOptions.ServiceSetJobToLaborOnly,
                    JobIdPrefix = Config.AutoJobOptions.ServiceJobIdPrefix,
                    JobDescriptionPrefix = Config.AutoJobOptions.ServiceJobDescriptionPrefix,
                    SyncedJobKeyIds = syncedJobKeyIds
                }, organizationId).ConfigureAwait(false);

                jobs.AddRange(serviceJobs);

                firmRecordNo = Config.AutoJobOptions.FirmRecordNumber + 2;

            }

            var allEmployeesList = await dbReader.GetEmployees().ConfigureAwait(false); // This call will throw ViewpointDatabaseFallbackException if Vector is not reachable.

            // Employees are kept when IncludeEmployee is true or null; only an explicit false
            // drops them. The cast assumes every employee is a ViewpointSqlModels.Employee,
            // otherwise an InvalidCastException is thrown.
            var employees = allEmployeesList.Where(e => ((ViewpointSqlModels.Employee)e).IncludeEmployee == true || ((ViewpointSqlModels.Employee)e).IncludeEmployee == null).ToList();
            
            // The difference is the number of excluded employees. For example, 100 fetched with 8
            // flagged false gives 92 kept and logs "8 inactive Vp employees of 100".
            var inactiveVpEmployeesCount = allEmployeesList.Count - employees.Count;
            log.Info($"{inactiveVpEmployeesCount.ToString()} inactive Vp employees of {allEmployeesList.Count.ToString()} grabbed from Vp DB.");
            
            var customers = await dbReader.GetCustomers();
            var firms = await dbReader.GetFirms(connectorConfig);

            var employeeOptions = connectorConfig.EmployeeOptions;
            var jobOptions = connectorConfig.JobOptions;
            var firmOptions = connectorConfig.FirmOptions;
            var pmOptions = connectorConfig.PmOptions;
            var submittalOptions = connectorConfig.SubmittalOptions;
            var rfiOptions = connectorConfig.RfiOptions;
            var purchaseOrderOptions = connectorConfig.PurchaseOrderOptions;

            // The order matters: customer and employee failures are rethrown, so a failure here
            // skips every later entity type, while later steps mostly log and continue.
            await BuildUploadAndUpdateCustomers(customers, organizationId).ConfigureAwait(false);
            
            await BuildUploadAndUpdateEmployees(employees, employeeOptions, organizationId, vpJobs).ConfigureAwait(false);

            await BuildUploadAndUpdateFirms(firms, firmOptions, firmRecordNo).ConfigureAwait(false);

            await BuildUploadAndUpdatePms(pmOptions, organizationId).ConfigureAwait(false);
            await BuildUploadAndUpdateSubmittals(submittalOptions).ConfigureAwait(false);
            await HandleRfis(rfiOptions).ConfigureAwait(false);
            await BuildUploadAndUpdatePurchaseOrders(purchaseOrderOptions).ConfigureAwait(false);
            
            await dbReader.GetPhases();
            await HandlePhases(log, jobOptions, jobs);

            await dbReader.GetJobCostBudgets();
            await BuildUploadAndUpdateJobCostBudgets(jobOptions, jobs).ConfigureAwait(false);

            var transactions = await GetTransactions(connectorConfig).ConfigureAwait(false);
            // Job cost transactions are uploaded only when some exist. An empty result just logs
            // and lets the queue-job section still run.
            if (transactions.Any())
            {
                await BuildUploadAndUpdateJCTs(jobOptions, transactions.ToList(), OrganizationId);
            }
            else
            {
                log.Info("No JobCost transactions to upload");
            }


            // The queue-job section runs only for runs flagged with _jtQueueJobRun; other runs end
            // after the job cost transaction step.
            if (_jtQueueJobRun)
            {
                log.Info("Getting the JobFilter data from Api. Jobs with Flag JTQUEUE=TRUE will be uploaded into Line item & Change Orders.");
                var filteredSynchedJobs = SyncedJobFilter(syncedJobKeyIds, vpJobs);
                // An empty filter result returns immediately, which also skips the equipment
                // handling below.
                if(!filteredSynchedJobs.Any()) return;
                // The sync flags are copied from the API record with the same KeyId. Single throws
                // if no API entry, or more than one, carries that KeyId.
                filteredSynchedJobs.ToList().ForEach(x =>
                {
                    var syncedJob = syncedJobKeyIds.Single(y => y.KeyId == x.KeyId);
                    x.JobCostTransactionsSyncEnabled = syncedJob.JobCostTransactionsSyncEnabled;
                    x.JobCostTransactionsSyncEnabledDate = syncedJob.JobCostTransactionsSyncEnabledDate;
                });
                // The filtered key ids are rendered as a SQL condition together with the vendor
                // key ids. This is awaited before the queue-job transactions are read and
                // uploaded.
                await dbReader.GetJobFilterAsync(filteredSynchedJobs.Select(x => x.KeyId).ToConditionalSql(), filteredSynchedJobs.Select(x=> x.VendorKeyId) );
                await HandleJobCostTransactionsForQueueJobs(log, jobOptions, filteredSynchedJobs, vendors);

                // Equipment is handled only when FilterOnSyncedJobs is explicitly true; missing
                // EquipmentOptions counts as false.
                if (connectorConfig.EquipmentOptions?.FilterOnSyncedJobs == true)
                {
                    // A null synced-job list stops the whole run with an exception after logging,
                    // rather than uploading unfiltered equipment.
                    if (syncedJobKeyIds != null)
                    {
                        await HandleEquipment(connectorConfig, organizationId, jobId, vpJobs, filteredSynchedJobs, vendors);
                    }
                    else
                    {
                        log.Info("Equipment filtering on synced jobs cannot be completed because the synced job filter was null. Stopping execution.");
                        throw new Exception(
                            "Equipment filtering on synced jobs cannot be completed because the synced job filter was null. Stopping execution.",
                            null);
                    }
                }
            }
           
        }

        private async Task HandleJobCostTransactionsForQueueJobs(Logger log, JobOptions jobOptions,
            IEnumerable<JobFilterParameters> filterParameters, Vendor[] vendors)
        {
            // One batch uploader carries two manifests in order: InitAsync, then transactions,
            // then phases, then CompleteAsync. Only the completion failure is caught and logged.
            var jcTransactionBatchUploader = new BatchIntegrateRecordUploader<JobCostTransaction>(ApiCommunicator, log, _jobId.ToString(), OrganizationId);

            await jcTransactionBatchUploader.InitAsync(
                _serviceConfiguration.Service.Id,
                _serviceConfiguration.ConfigurationAs<ViewpointStreamUploadConfig>()
            ).ConfigureAwait(false);
            
            var jobTransactions = await dbReader.GetJobCostTransactionsFilteredAsync(jobOptions).ConfigureAwait(false);
            
            var transactionUploadManifest = new TransactionUploadManifest(jobTransactions, vendors, log);
            await jcTransactionBatchUploader.UploadEntitiesForBatchAsync(transactionUploadManifest);
            // The phases are read from the transaction manifest after the transactions are
            // uploaded, and feed the phase manifest sent through the same batch.
            var phases = transactionUploadManifest.Phases;
            
            log.Info("Upload Transactions Uploaded");
            
            // It's probable that this resetting of phases is no longer necessary, but we don't know this for sure.
            var phasePattern = $@"^\d\d-\d\d-\d\d{jobOptions.PhaseDelimiter}(.*)$";
            
            var phaseUploadManifest = new PhaseUploadManifest(phases, vendors, phasePattern, jobOptions.PhasePrefix);
            await jcTransactionBatchUploader.UploadEntitiesForBatchAsync(phaseUploadManifest);
            try
            {
                await jcTransactionBatchUploader.CompleteAsync();                
            }
            catch (Exception e)
            {
                this.log.Error("Failed on Job Cost Transaction Batch-Uploader complete task", e, LogContext);
            }
            
           
        }

        private async Task HandlePhases(Logger log, JobOptions jobOptions, IEnumerable<Job> jobs)
        {
            log.Info("Uploading Phases");

            // It's probable that this resetting of phases is no longer necessary, but we don't know this for sure.
            var phasePattern = $@"^\d\d-\d\d-\d\d{jobOptions.PhaseDelimiter}(.*)$";
            
            var phasesEnumerable = await dbReader.GetJobsPhasesAsync().ConfigureAwait(false);
            // Phases from the database are paired with the combined jobs list, including any
            // install and service jobs.
            var phaseUploadManifest = new PhaseUploadManifest(phasesEnumerable, jobs, phasePattern, jobOptions.PhasePrefix);
           
            // This starts as an empty map so that an API failure leaves it empty rather than null.
            // In that case UpdateLocalPhaseFileIDs still runs, with no entries.
            var updateJobPhases = new Dictionary<int,string>();
            try
            {
                updateJobPhases = await ApiCommunicator.QueueUpdatePhasesMessage(phaseUploadManifest, _serviceConfiguration.Service.Id, _serviceConfiguration.Organization.Id, _jobId);
                
            }
            catch (Exception e)
            {
                log.Error("Failed on API upload of Phases entity", e, LogContext);
            }

            // Only a null map returned by the API skips the local ID update.
            if (updateJobPhases == null) return;

            log.Info($"Updaitng {updateJobPhases.Count} Phase Transactions' IDs");

            // The returned map of int keys to string IDs is written back into the phase records
            // held by the manifest.
            phaseUploadManifest.UpdateLocalPhaseFileIDs(updateJobPhases);
        }

        private async Task BuildUploadAndUpdatePurchaseOrders(PurchaseOrderOptions purchaseOrderOptions)
        {
            IEnumerable<PurchaseOrder> purchaseOrders;

            // Null purchase order options skip the step silently, with no log entry.
            if (purchaseOrderOptions != null)
            {
                log.Info("Uploading purchase orders");
                purchaseOrders = await dbReader.GetPurchaseOrdersAsync(purchaseOrderOptions).ConfigureAwait(false);
                try
                {
                    await ApiCommunicator.UpdatePurchaseOrderFileReference(prePurchaseOrders: purchaseOrders,
                                        jobId: this._jobId, orgId: this.OrganizationId,
                                        serviceId: this._serviceConfiguration.Service.Id);
                }
                catch (Exception e)
                {
                    log.Error($"Failed on API upload of Purchase Order entities", e , LogContext);
                }
            }
        }

        private async Task BuildUploadAndUpdateSubmittals(SubmittalOptions submittalOptions)
        {
            // Submittals are uploaded as transmittal file references and are skipped silently when
            // the options are null.
            if (submittalOptions != null)
            {
                log.Info("Uploading Submittal records");
                var transmittals = await dbReader.GetTransmittalsAsync(submittalOptions);
                try
                {
                    await ApiCommunicator.QueueUpdateTransmittalFileReferences(transmittals, this._serviceConfiguration.Service.Id, this._serviceConfiguration.Organization.Id);
                }
                catch (Exception e)
                {
                    // The count is taken inside the catch, which enumerates transmittals again.
                    log.Info($"Failed on API upload of {transmittals.Count()} Transmittals.");
                    log.Error("Failed on API upload of Submittal entity", e, LogContext);
                }
            }

           
        }

        private async Task HandleRfis(RfiOptions rfiOptions)
        {
            log.Info("Starting RFI records");
            // Missing RFI options are logged as an error, but the run carries on with the next
            // step.
            if (rfiOptions == null)
            {
                log.Error("No RfiOptions found in the configuration. Please re-configure the Viewpoint integration", null, LogContext);
                return;
            }
            
            var rfis = await dbReader.GetRfisAsync(rfiOptions);
            try
            {
                await ApiCommunicator.QueueUpdateRfiFileReferences(rfis, this._serviceConfiguration.Service.Id, this._serviceConfiguration.Organization.Id);
            }
            catch (Exception e)
            {
                log.Info($"Failed on API upload of {rfis.Count()} RFIs.");

                log.Error("Failed on API upload of Rfis entity", e, LogContext);
            }
        }

        private async Task BuildUploadAndUpdatePms(PmConfigurationOptions pmOptions, int organizationId)
        {
            if (pmOptions != null)
            {
                log.Info("Uploading Preventative Maintenance jobs");
                var pms = await dbReader.GetPmsAsync(pmOptions).ConfigureAwait(false);
                try
                {
                    // A null count from the API is logged as 0.
                    var pmCount = await ApiCommunicator.QueueUploadPreventativeMaintenanceJobs(pms, organizationId) ?? 0;
                    log.Info($"Uploaded {pmCount} proprietary Preventative Maintenance jobs to the API");
                }
                catch (Exception e)
                {
                    this.log.Error("Failed on Preventative Maintenace entity", e, LogContext);
                }
            }
        }

        private async Task BuildUploadAndUpdateFirms(IEnumerable<Firm> firms, FirmOptions firmOptions, int firmRecordNo)
        {
            // Null firm options skip the firm upload entirely.
            if (firmOptions != null)
            {
                log.Info("Uploading firms");

                // The firms are materialised once so that the loop and the manifest projection do
                // not enumerate the source twice.
                var firmsEnumerable = firms as Firm[] ?? firms.ToArray();

                var firmTypeDictionary = new Dictionary<int, int>();

                // Only firms with a legal entity type reference are looked up, and each lookup
                // blocks on the API call through GetAwaiter().GetResult(). Dictionary.Add throws
                // if two such firms share a RecordNumber.
                foreach (var firm in firmsEnumerable) {
                    if (firm.ApiLegalEntityTypeReferenceId == null) continue;
                    firmTypeDictionary.Add(firm.RecordNumber, ApiCommunicator.GetLegalEntityTypeId(firm.ApiLegalEntityTypeReferenceId.Value).GetAwaiter().GetResult().Id);
                }

                // The Select is lazy, so the manifests are built when QueueUploadFirms enumerates
                // them, and any constructor exception surfaces inside the try below.
                var firmUploadManifests = firmsEnumerable.Select(f => new FirmUploadManifest(f, firmOptions));

                try
                {
                    await ApiCommunicator.QueueUploadFirms(firmOptions.FileIndex, firmUploadManifests, firmRecordNo);
                }
                catch (Exception e)
                {
                    log.Error($"Failed on API upload of Firm's entities", e, LogContext);
                }
            }
        }

        private async Task BuildUploadAndUpdateEmployees(IEnumerable<Models.Employee> employees, EmployeeOptions employeeOptions, int organizationId, IEnumerable<Job> vpJobs)
        {
            if (employeeOptions != null)
            {
                log.Info("Uploading employees");

                // A null CreateCertifiedPayrollFileFromPayCategories setting counts as false.
                var createCertifiedPayrollFile = employeeOptions.CreateCertifiedPayrollFileFromPayCategories == true;

                var employeesList = employees.ToList();

                List<JVLog> jvLogs;
                try
                {
                    // The employee codes are joined with commas, for example "101,102". The
                    // as-cast yields null if the reader returns another collection type, and any
                    // exception also leaves jvLogs null, which disables the job view log
                    // filtering.
                    jvLogs = await dbReader.GetJobViewLog(String.Join(",", employeesList.Select(e => ((ViewpointSqlModels.Employee)e).EmployeeCode))) as List<JVLog>;
                } catch(Exception ex)
                {
                    log.Error("Error fetching employee JVLog from database.");
                    jvLogs = null;
                }

                //If the EmployeeOptions set Processing Only Employees with a view job log set flags locally here
                if (employeeOptions.ProcessOnlyFromJobViewLog == true && jvLogs != null)
                {
                    employeesList.ForEach(em =>
                    {
                        // Employees without an id or without a log entry keep their current flag.
                        // Otherwise the flag becomes true when the entry's Job is non-blank and
                        // false when it is blank. SingleOrDefault throws if an employee has more
                        // than one entry, and that exception is not caught here.
                        if (em.EmployeeId == null) return;
                        if (!jvLogs.Any(x => x.Employee == em.EmployeeId)) return;
                        ((ViewpointSqlModels.Employee) em).IncludeEmployee = !String.IsNullOrWhiteSpace(jvLogs
                            .Where(x => x.Employee == em.EmployeeId).Select(x => x.Job).SingleOrDefault());
                    });
                }

                //Filters out the employees who were flagged as false for inclusion except for UserId == 1 (System Admin)
                employeesList = employeesList.Where(e =>
                    (((ViewpointSqlModels.Employee) e).IncludeEmployee ?? true)|| (((ViewpointSqlModels.Employee)e).UserId == 1)).ToList();

                // A single CertifiedPayrollFile instance, or null, is shared by every employee
                // manifest.
                var certifiedPayrollFile =
                    createCertifiedPayrollFile ? new CertifiedPayrollFile(employeeOptions.CertifiedPayrollJobId) : null;

                 var employeeUploadManifests = new List<EmployeeUploadManifest>();

                foreach (var employee in employeesList)
                {
                    // Crew maps are fetched with one reader call per employee, filtered by the
                    // configured job-to-cost-code filter.
                    var employeeCrewMapItems = dbReader.GetCrewMaps(employee.EmployeeId, employeeOptions.CrewMapJobToCostCodeFilter);

                    var overrideApiEmployee = employeeOptions.OverrideApiMobileEmulationSetup;

                    var employeeUploadManifest = new EmployeeUploadManifest(employee, employeeCrewMapItems, certifiedPayrollFile, employeeOptions, vpJobs, overrideApiEmployee);

                    employeeUploadManifests.Add(employeeUploadManifest);
                }
                
                // Sub-contractor employees contain the UserId of the parent company and thus can't have a job view.log.

                
                try
                {
                    // The failure is logged and rethrown, which stops ReadAndUploadRecords before
                    // firms and every later step.
                    await ApiCommunicator.QueueUploadEmployees(employeeOptions.FileIndex, employeeUploadManifests);
                } catch (Exception e)
                {
                    log.Error("Encountered error on API upload of Employee entities", e);
                    throw;
                }
            }
        }
        
        private async Task BuildUploadAndUpdateCustomers(IEnumerable<Customer> customers, int organizationId)
        {
            IEnumerable<Customer> customersList = customers.ToList();
            // All customer addresses are fetched in one call and then distributed per customer
            // below.
            var customerIdAddresses = await dbReader.GetCustomerAddressesAsync(customers);
            
            foreach(var customer in customers)
            {
                // The Where is deferred, so each customer's address filter is re-evaluated
                // whenever it is enumerated. For example, RecordId 42 picks up the addresses whose
                // CustomerId is 42.
                customer.CustomerAddresses = customerIdAddresses.Where(_ => customer.RecordId == _.CustomerId);
            }

            // Both naming flags default to false when Config or CustomerOptions is null.
            bool allowCompanyNameCombinations = Config?.CustomerOptions?.AllowCompanyNameCombinations == true;
            bool changeCompanyNameOnDbaNameChange = Config?.CustomerOptions?.ChangeCompanyNameOnDbaNameChange == true;
            var customerUploadManifests = new List<CustomerUploadManifest>();
            
            foreach (var customer in customersList)
            {
                    var customerUploadManifest = new CustomerUploadManifest(customer, allowCompanyNameCombinations, changeCompanyNameOnDbaNameChange);
                    customerUploadManifests.Add(customerUploadManifest);
            }

            try
            {
                // The customer upload uses file index 1, whereas employees and firms take their
                // index from their options.
                await ApiCommunicator.QueueUploadCustomers(1, customerUploadManifests);
            }
            catch (Exception e)
            {
                log.Error("Encountered error on API upload of Customer entities", e);
                throw;
            }
        }

        private async Task BuildUploadAndUpdateJobCostBudgets(JobOptions jobOptions, IEnumerable<Job> jobs)
        {
            log.Info("Uploading job cost budgets");

            var jcbManifest =
                new JobCostBudgetManifest(jobOptions, jobs);

            try
            {
                // Exceptions from the queued budget message surface at this await and are only
                // logged, so the run continues to the transaction step.
                await Task.Run(() => ApiCommunicator.QueueUpdateJobCostBudgetsMessage(jcbManifest, _serviceConfiguration.Service.Id, _serviceConfiguration.Organization.Id, _jobId));
            }
            catch (Exception e)
            {
                log.Error("Failed on API upload of Job Cost Budgets entity", e, LogContext);
            }
        }

        /// <summary>
        /// Processes transactions for CO management and determines the task group ID for each job.
        /// </summary>
        /// <param name="dbReader">The database reader for retrieving transaction data.</param>
        /// <param name="apiCommunicator">The API communicator for handling configurations.</param>
        /// <param name="vpConfig">The Viewpoint configuration.</param>
        /// <returns>A list of processed job cost transactions.</returns>
        public async Task<List<JobCostTransaction>> ProcessTransactionsForCOManagement(
            ViewpointDatabaseReader dbReader,
            ViewpointApiCommunicator apiCommunicator,
            ViewpointConfig vpConfig)
        {
            var jobCostTransactions = await dbReader.GetJobTransactionsFromTempTable();
            // A null or empty temp-table result returns a new empty list, never null.
            if (jobCostTransactions == null || !jobCostTransactions.Any())
            {
                log.Info("No transactions found for CO management");
                return new List<JobCostTransaction>();
            }

            log.Info($"Found {jobCostTransactions.Count()} total transactions");
            
            var transactionsList = new List<JobCostTransaction>();
            var jobInfoCache = new Dictionary<string, (string TaskGroupName, int? TaskGroupId)>();

            // Fetch unique group IDs from transactions
            var groupIds = jobCostTransactions.Select(t => t.HqCompanyNumber).Distinct().ToList();
            
            // Task group ids are fetched once in bulk for the distinct HqCompanyNumber values,
            // then looked up per job.
            var fetchedTaskGroupIds = await apiCommunicator.FetchTaskGroupIdsForGroupIds(groupIds);

            // Process each transaction
            foreach (var txn in jobCostTransactions)
            {
                // Transactions without a job number are logged and left out of the returned list.
                if (string.IsNullOrEmpty(txn.JobNumber))
                {
                    log.Info($"Skipping transaction with missing job number for quote {txn.QuoteId}: {txn.JobCostTransactionNumber}");
                    continue;
                }

                // The cache is keyed per company and job. For example, company 1 and job "1000"
                // give "1_1000", so the task group name is fetched once per distinct pair, not
                // once per company.
                var jobKey = $"{txn.HqCompanyNumber}_{txn.JobNumber}";
                if (!jobInfoCache.TryGetValue(jobKey, out var jobInfo))
                {
                    // Fetch task group name and ID for this job using the API communicator
                    var taskGroupName = await apiCommunicator.FetchTaskGroupNameForGroupId(txn.HqCompanyNumber);
                    // An id is attached only when a name was found and the company appears in the
                    // bulk map; otherwise it stays null.
                    var taskGroupId = taskGroupName != null && fetchedTaskGroupIds.TryGetValue(txn.HqCompanyNumber, out var tgId)
                        ? tgId
                        : (int?)null;
                    
                    jobInfo = (taskGroupName, taskGroupId);
                    jobInfoCache[jobKey] = jobInfo;
                }

                // Store values directly on the transaction object
                txn.ViewpointJobNumber = txn.JobNumber;
                
                // Add task group info to the transaction metadata if we have it
                if (!string.IsNullOrEmpty(jobInfo.TaskGroupName))
                {
                    if (txn.Metadata == null)
                        txn.Metadata = new Dictionary<string, object>();

                    txn.Metadata["TaskGroupName"] = jobInfo.TaskGroupName;
                    if (jobInfo.TaskGroupId.HasValue)
                        txn.Metadata["TaskGroupId"] = jobInfo.TaskGroupId.Value.ToString();
                }

                // Transactions without task group information are still returned, just without
                // metadata.
                transactionsList.Add(txn);
            }

            return transactionsList;
        }

        private async Task BuildUploadAndUpdateJCTs(JobOptions jobOptions, List<JobCostTransaction> jctTransactions, int organizationId)
        {  
            log.Info("Uploading job cost transactions");
           
            var context = new LogContext { jobid = _jobId.ToString(), OrganizationId = organizationId };

            try
            {
                // The manifest is built inside the try, so construction errors are logged as well.
                var jctManifest = new JobCostTransactionManifest(jctTransactions, jobOptions);
                log.Info($"Built Manifest with up to {jctTransactions.Count()} records");

                // Pass the config directly to QueueUpdateJobCostTransactionMessage
                var response = await ApiCommunicator.QueueUpdateJobCostTransactionMessage(
                    jctManifest,                                                       // Entity manifest
                    _serviceConfiguration.Service.Id,                                  // Service ID
                    _serviceConfiguration.Organization.Id,                             // Organization ID
                    _jobId,                                                            // Job ID
                    _serviceConfiguration.ConfigurationAs<ViewpointStreamUploadConfig>() // Config
                );
                
                log.Info($"Successfully uploaded {jctTransactions.Count} job cost transactions");
            }
            catch (Exception e)
            {
                log.Error($"Failed on API upload of Job Cost Transaction entities", e, context);
                // Rethrowing here stops ReadAndUploadRecords before the queue-job section runs.
                throw;
            }
        }
    }
}
