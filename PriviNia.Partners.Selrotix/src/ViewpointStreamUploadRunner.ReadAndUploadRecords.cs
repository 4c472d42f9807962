/*
 * Reads Viewpoint records through dbReader one data type at a time and uploads each set with
 * UploadObjectsAsList, in a fixed order that starts with company group configurations and units of
 * measure and ends with job cost details. Most steps run only when their connector option is on,
 * and many also need IntConfig.UploadSyncAllowed for their datatype and the current service's
 * SystemId. When _procoreIntegrationSyncedProjectUploadFlag is set, the synced projects are
 * fetched from the API into ProcoreSyncedJobArray, and later steps read and upload their records
 * in pages of those jobs. Employees, jobs and customers are read first and uploaded later, and job
 * and customer reads are widened by key ids gathered from equipment and jobs. When
 * SystemConfig.AuditViewpointDeletions is on, many steps end with a deletion check for their
 * Viewpoint table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.Integrations.ViewpointProcore;
using static PriviNia.Core.IntegrationConfigHack;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Processors.ServiceRunners.Upload;
using MoreLinq;

namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointStreamUploadRunner
        : ConnectorUploadServiceRunner<ViewpointStreamUploadConfig, ConnectionAndStandardConfigs>,
            IRealTimeServiceRequestPublisher
    {
        /// <summary>
        /// Runs one whole upload pass for the given connector config. Each step awaits its upload
        /// before the next step starts, so a thrown exception stops every step after it. Employees
        /// and customers are read and uploaded in separate blocks, and jobs are read before
        /// customers but uploaded after them.
        /// </summary>
        private async Task ReadAndUploadRecords(ViewpointStreamUploadConfig connectorConfig, Guid jobId, int organizationId)
        {
            // One log context carrying the job id and organization is built here and passed to
            // most log calls and to several reader methods below.
            var logContext = new GnetLogger.Models.LogContext
            {
                jobid = jobId.ToString(),
                OrganizationId = organizationId
            };

            // The query is deferred: each configuration is converted with the organization id only
            // when UploadGroupConfiguration enumerates the sequence.
            var companyGroupConfigurations =
                from c in dbReader.GetCompanyGroupConfigurations()
                select c.ToCompanyGroupConfiguration(organizationId);

            // upload company group configurations
            UploadGroupConfiguration(companyGroupConfigurations);

            log.Info("Retrieving UnitOfMeasure Records", logContext: logContext);
            // Units of measure upload on every run, before any option or sync check.
            await UploadObjectsAsList(dbReader.GetUnitOfMeasures());
            // get procore integration config
            if (_procoreIntegrationSyncedProjectUploadFlag)
            {
                // Under the synced-project flag the runner asks the API which jobs are synced with
                // Procore. The answer fills ProcoreSyncedJobArray, and every later paged step runs
                // over that array.
                var syncedJobKeyIds = await ApiCommunicator.GetAsync<IEnumerable<SyncedJobModel>>(
                    $"api/Organization/{OrganizationId}/Partners/Selrotix/GetProjectsSyncedWithProcore"
                );

                // The list is materialised once so the KeyId projection below and the First
                // lookups inside ForEach all work over the same items, without a fresh enumeration
                // each time.
                var syncedJobKeyIdLong = syncedJobKeyIds.ToList();
                
                // Only the job key ids go to the reader, which returns each job's company and number.
                var jobFilterParametersList = dbReader.ReadSyncedJobList(syncedJobKeyIdLong.Select(x => x.KeyId).ToArray());   
                // ProcoreSyncedJobArray is shared with the paged loops further down. It is
                // assigned only inside this flag check, and those loops also run only under the
                // same flag.
                ProcoreSyncedJobArray = jobFilterParametersList; 
                
                // Each job read back from the database is matched to its synced entry by KeyId, and
                // takes that entry's job cost transaction sync flag and date.
                ProcoreSyncedJobArray.ForEach(x =>
                {
                    // First throws InvalidOperationException if no synced entry has the job's
                    // KeyId. For example, with synced entries for KeyIds 5 and 9 and a reader row
                    // with KeyId 9, the row takes entry 9's flag and date.
                    var syncedJob = syncedJobKeyIdLong.First(y => y.KeyId == x.KeyId);
                    x.JobCostTransactionsSyncEnabled = syncedJob.JobCostTransactionsSyncEnabled;
                    x.JobCostTransactionsSyncEnabledDate = syncedJob.JobCostTransactionsSyncEnabledDate;
                });
            }


            // UploadSyncAllowed is checked per datatype against the SystemId of the current
            // service. The same pattern gates vendors, projects, employees, cost codes and the
            // other types below.
            if (IntConfig.UploadSyncAllowed(Datatype.CostTypes, ServiceContext.GetService().SystemId))
            {
                log.Info("Retrieving CostType Records", logContext: logContext);
                var costTypes = dbReader.GetCostTypes();
                await UploadObjectsAsList(costTypes);
            }


            // Compliance groups and liability templates depend only on their own options. A null
            // options object counts as off because of the null-conditional and the default of
            // false.
            if (connectorConfig.ComplianceGroupOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Retrieving Compliance Group Records", logContext: logContext);
                var complianceGroups = dbReader.GetComplianceGroups();
                await UploadObjectsAsList(complianceGroups);
            }
            if (connectorConfig.LiabilityTemplateOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Retrieving Liability Template Records", logContext: logContext);
                var liabililtyTemplates = dbReader.GetLiabilityTemplates();
                await UploadObjectsAsList(liabililtyTemplates);
            }

            // Phases need both the phase option and standard cost codes sync to be allowed. The
            // phase cost types and the phase deletion check also run only inside this block.
            if ((connectorConfig.PhaseOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.StdCostcodes, ServiceContext.GetService().SystemId))
            {
                log.Info("Retrieving and Uploading Phase records ", logContext: logContext);

                var phases = dbReader.ReadPhaseList();
                // Phases with a blank or whitespace PhaseCode or Description are dropped before
                // upload. For example, a row with code "01-100" and an empty description is not
                // sent.
                var validPhases = phases.Where(p => !String.IsNullOrWhiteSpace(p.PhaseCode) && !String.IsNullOrWhiteSpace(p.Description)).ToList();
                await UploadObjectsAsList(validPhases);

                log.Info("Retrieving and Uploading Valid Cost Types For Phase records ", logContext: logContext);
                var phaseCostTypes = dbReader.GetPhaseCostTypes();
                await UploadObjectsAsList(phaseCostTypes);
                
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Phase Master Deletions", logContext: logContext);
                    // The deletion check is given the table name, the grouping column and the HQCo
                    // of every entry in dbReader.GroupConfig. It runs only after the valid phases
                    // and phase cost types have been uploaded.
                    await SetDeletedRecordsForTable<Phase>("bJCPM", "PhaseGroup", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }
            
            // Master contracts and their items are uploaded either page by page over the synced
            // jobs or in one full read. The deletion checks after that cover master contracts,
            // contract items and contract change orders.
            if (connectorConfig.MasterContractOptions?.UploadMasterContracts ?? false)
            {
                if (_procoreIntegrationSyncedProjectUploadFlag)
                {
                    // Here pageLimit is the running skip count and pageOffset is the page size.
                    // For example, with 60 synced jobs the pages are Skip 0 Take 25, Skip 25 Take
                    // 25 and Skip 50 Take 10. pageLimit then becomes 75 and the loop stops.
                    var pageLimit = 0; 
                    var pageOffset = 25; 
                    
                    log.Info("Using Job query for JC Master Contracts and Items.");
                    // With an empty ProcoreSyncedJobArray the loop body never runs, so nothing is
                    // read or uploaded for contracts.
                    while (ProcoreSyncedJobArray.Length > pageLimit)
                    {
                        // Skip and Take are lazy. The page is evaluated again by each reader call
                        // it is passed to, but it is built from values fixed at this line, so both
                        // calls see the same jobs.
                        var subset = ProcoreSyncedJobArray.Skip(pageLimit).Take(pageOffset);
                        var masterContracts = dbReader.GetMasterContracts(subset);
                        await UploadObjectsAsList(masterContracts);
                        
                        var contractItems = dbReader.GetContractItems(subset);
                        await UploadObjectsAsList(contractItems);
                        pageLimit += pageOffset;
                    }
                }
                else
                {
                    log.Info("Uploading JC Master Contracts");
                    var masterContracts = dbReader.GetMasterContracts();
                    await UploadObjectsAsList(masterContracts);

                    log.Info("Uploading Contract Items.");
                    var contractItems = dbReader.GetContractItems();
                    await UploadObjectsAsList(contractItems);
                }
                
                // Deletion checks run in both modes, paged or not, and always cover every HQCo in
                // GroupConfig, not only the synced jobs.
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Master Contract Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<MasterContract>("bJCCM", "JCCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());

                    log.Info("Checking for Master Contract Item Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<ContractItem>("bJCCI", "JCCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());

                    await SetDeletedRecordsForTable<ContractChangeOrder>("bJCOH", "JCCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }

            // Vendors need both the vendor option and vendor sync to be allowed.
            if ((connectorConfig.VendorOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Vendors, ServiceContext.GetService().SystemId))
            {
                log.Info("Retrieving and Uploading Vendor records ", logContext: logContext);
                // These column names stay null unless the options supply them, and they are passed
                // to ReadVendorList as null in that case.
                String vendorTypeColName = null;
                String annualCertColName = null;
                String udColumnNameEmployeeNumber = null;
                String filteredByColumn = null;
                String filterValue = null;

                if (connectorConfig.VendorOptions?.InsuranceVendorTypeColName != null)
                    vendorTypeColName = connectorConfig.VendorOptions.InsuranceVendorTypeColName;
                if (connectorConfig.VendorOptions?.AnnualCertColName != null)
                    annualCertColName = connectorConfig.VendorOptions.AnnualCertColName;
                if (connectorConfig.VendorOptions?.CustomFieldNamePrEmployeeNumber != null)
                    udColumnNameEmployeeNumber = connectorConfig.VendorOptions.CustomFieldNamePrEmployeeNumber;

                // The company directory vendor filter comes from the integration component config.
                // It applies only when FilterOn is exactly true, so a missing component or
                // FilterOn false leaves the column and value null.
                var companyDirectoryFilters =
                    IntConfig.GetIntegrationComponentConfig<CompanyDirectoryVendorsIntegrationComponent>();

                if (companyDirectoryFilters?.FilterOn == true)
                {
                    filteredByColumn = companyDirectoryFilters?.ColumnName;
                    filterValue = companyDirectoryFilters?.FilterValue;
                }
                
                // The vendor list is read before the additional addresses, but it is uploaded
                // after them.
                var vendorList = dbReader.ReadVendorList( vendorTypeColName, annualCertColName, udColumnNameEmployeeNumber, filteredByColumn, filterValue);
                
                // Additional addresses are read with the optional user-defined filter field from
                // VendorOptions. They are uploaded only when UploadAddtionalAddresses is on.
                if (connectorConfig.VendorOptions?.UploadAddtionalAddresses ?? false)
                {
                    var addresses = dbReader.ReadVendorAddtionalAddressList(connectorConfig.VendorOptions?.UdFilterFieldVendorAdditionAddresses);
                    await UploadObjectsAsList(addresses);
                }

                await UploadObjectsAsList(vendorList);
                
                
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Vendor Deletions", logContext: logContext);
                    // Vendor deletions are checked against the VendorGroup column for every HQCo
                    // in GroupConfig, after the vendor upload has finished.
                    await SetDeletedRecordsForTable<Vendor>("bAPVM", "VendorGroup", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }

            // equipmentOptions is captured here because the equipment category read needs it, and
            // the equipment step further down uses it as well.
            var equipmentOptions = connectorConfig.EquipmentOptions;
            if (connectorConfig.EquipmentCatOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Retrieving and Uploading Equipment Category records ", logContext: logContext);
                var equipmentCategoryList = dbReader.ReadEquipmentCategoryList(logContext, equipmentOptions);
                await UploadObjectsAsList(equipmentCategoryList);
            }

            var glChartOfAccountsOptions = connectorConfig.GLChartOfAccountsOptions;
            // The three GL steps compare UploadFromViewpoint to true directly, so a null options
            // object or a false value both skip the step. Each step passes its own options object
            // and the log context to the reader.
            if (glChartOfAccountsOptions?.UploadFromViewpoint == true)
            {
                log.Info("Retrieving GL Chart of Accounts records.", logContext: logContext);

                var generalLedgerAccounts = dbReader.ReadGLChartOfAccounts(logContext, glChartOfAccountsOptions);
                await UploadObjectsAsList(generalLedgerAccounts);
            }

            var glChartOfAccountPartOptions = connectorConfig.GLChartOfAccountPartOptions;
            if (glChartOfAccountPartOptions?.UploadFromViewpoint == true)
            {
                log.Info("Retrieving GL Chart of Account Part records.", logContext: logContext);

                var generalLedgerAccountParts =
                    dbReader.ReadGLChartOfAccountParts(logContext, glChartOfAccountPartOptions);
                await UploadObjectsAsList(generalLedgerAccountParts);
            }

            var glChartOfAccountPartValuesOptions = connectorConfig.GLChartOfAccountPartValuesOptions;
            if (glChartOfAccountPartValuesOptions?.UploadFromViewpoint == true)
            {
                log.Info("Retrieving GL Chart of Account Part Values records.", logContext: logContext);

                var generalLedgerAccountPartValues = dbReader.ReadGLChartOfAccountPartValues(logContext,
                    glChartOfAccountPartValuesOptions);
                await UploadObjectsAsList(generalLedgerAccountPartValues);
            }

            // These lists collect key ids from records that are about to be uploaded. Later steps
            // use them to read related records that the normal queries would miss.
            var uploadedEquipmentDataBaseIdList = new List<long>();
            var uploadedJobDataBaseIdList = new List<long>();
            var uploadedVendorCustomerDataBaseIdList = new List<long>();
            if (equipmentOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Retrieving and Uploading Equipment records ", logContext: logContext);
                // ReadEquipment is called with EquipmentOptions directly, which is the same object
                // as equipmentOptions.
                var equipmentList = ReadEquipment(connectorConfig.EquipmentOptions, logContext);
                // Upload Derived List
                var equipmentCSharpScript = equipmentOptions.CSharpScript;
                // A whitespace-only or null script leaves the list as read. Otherwise ApplyFilter
                // returns the list to upload and the key id lists below, which is why the result
                // replaces equipmentList.
                if (!String.IsNullOrWhiteSpace(equipmentCSharpScript))
                {
                    var filteredList = await ApplyFilter(equipmentList, equipmentCSharpScript);
                    equipmentList = filteredList.ToList();
                }
                await UploadObjectsAsList(equipmentList);

                // Job key ids are taken from the equipment that survived the script filter. Null
                // ids are skipped and duplicates are removed, so a list of 10, 10, null and 12
                // adds 10 and 12.
                uploadedEquipmentDataBaseIdList.AddRange(equipmentList.Where(e => e.JobKeyID != null).Select(x => (long)x.JobKeyID).Distinct());
                uploadedJobDataBaseIdList.AddRange(equipmentList.Where(e => e.LeasedFromVendorKeyId != null).Select(x => (long)x.LeasedFromVendorKeyId).Distinct());
            }

            // These lists stay null when their read step does not run. Each later upload step
            // repeats the checks of its read step, or adds more, so a list is uploaded only after
            // it has been read.
            List<Employee> employeeList = null;
            List<Job> jobList = null;
            List<Customer> customerList = null;

            var employeeOptions = connectorConfig.EmployeeOptions;
            var customerOptions = connectorConfig.CustomerOptions;
            var jobOptions = connectorConfig.JobOptions;


            // Jobs are read here but uploaded much later, after customers and employees. This
            // gives the customer read the customer key ids found on the jobs.
            if ((jobOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Projects, ServiceContext.GetService().SystemId))
            {
                log.Info("Retrieving Job records.", logContext: logContext);

                string insuranceDivTemplateColName = null;
                string insuranceCertificateHolderColName = null;
                string insuranceWaiverOfSubgrogationNamesColName = null;
                string insuranceAdditionalInsuredNamesColName = null;
                string projectManagerCostApproverColumnName = null;

                // Each insurance and approver column name is passed only when Config.JobOptions
                // sets it, and stays null otherwise. These come from the runner's Config, not from
                // the connectorConfig parameter.
                if (Config.JobOptions?.InsuranceDivTemplateColName != null)
                    insuranceDivTemplateColName = Config.JobOptions.InsuranceDivTemplateColName;
                if (Config.JobOptions?.InsuranceCertificateHolderColName != null)
                    insuranceCertificateHolderColName = Config.JobOptions.InsuranceCertificateHolderColName;
                if (Config.JobOptions?.InsuranceWaiverOfSubgrogationNamesColName != null)
                    insuranceWaiverOfSubgrogationNamesColName =
                        Config.JobOptions.InsuranceWaiverOfSubgrogationNamesColName;
                if (Config.JobOptions?.InsuranceAdditionalInsuredNamesColName != null)
                    insuranceAdditionalInsuredNamesColName = Config.JobOptions.InsuranceAdditionalInsuredNamesColName;
                if (Config.JobOptions?.ProjectManagerCostApproverColName != null)
                    projectManagerCostApproverColumnName = Config.JobOptions.ProjectManagerCostApproverColName;

                // The null second argument asks for the normal job query. The second call below
                // passes an id list in that position to read specific jobs instead.
                jobList = dbReader.ReadJobList(jobOptions, null, insuranceDivTemplateColName,
                    insuranceCertificateHolderColName, insuranceWaiverOfSubgrogationNamesColName,
                    insuranceAdditionalInsuredNamesColName, projectManagerCostApproverColumnName);

                // Job ids used by uploaded equipment but missing from the job list are found by
                // set difference. For example, equipment ids 10 and 12 against jobs 10 and 11 give
                // a missing list of 12, and that job is read by id and appended.
                var missingJobIdList = uploadedEquipmentDataBaseIdList.Except(jobList.Select(x => (long)x.KeyId)).ToList();

                if (missingJobIdList.Any())
                {
                    jobList.AddRange(dbReader.ReadJobList(jobOptions, missingJobIdList, insuranceDivTemplateColName, insuranceCertificateHolderColName, insuranceWaiverOfSubgrogationNamesColName,  insuranceAdditionalInsuredNamesColName));
                    // MoreLinq's DistinctBy keeps the first item for each KeyId. Rows
                    // from the main read win over rows added by the id lookup, and any other rows
                    // sharing a KeyId are dropped.
                    jobList = jobList.DistinctBy(x => x.KeyId).ToList();
                }

                // Customer key ids are collected from all jobs read, including those added by id.
                // This happens before the job script filter runs, so customers of jobs the script
                // later removes are still looked up.
                uploadedVendorCustomerDataBaseIdList.AddRange(jobList.Where(y => y.CustomerKeyId != null).Select(x => (long)x.CustomerKeyId).Distinct());

                // Job deletions are checked right after the read, before the jobs themselves are
                // uploaded further down.
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Job Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<Job>("bJCJM", "JCCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }


            // Employees are only read here, and only when employee sync is allowed. The upload
            // happens in a later block.
            if (employeeOptions?.UploadFromViewpoint ?? false)
            {
                if (IntConfig.UploadSyncAllowed(Datatype.Employees, ServiceContext.GetService().SystemId))
                {
                    log.Info("Retrieving Employee records.", logContext: logContext);
                    employeeList = dbReader.ReadEmployeeList(logContext, employeeOptions);
                }
            }

            // Customers are read with the configured options. Any customer key ids taken from jobs
            // that the first read did not return are then read by id and added to the list.
            if (customerOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Retrieving Customer records.", logContext: logContext);
                customerList = dbReader.ReadCustomerList(logContext, customerOptions);

                // For example, if jobs reference customers 7 and 8 and the customer read returned
                // only 7, then 8 is read by id and appended. No duplicate pass is made on this
                // list.
                var newCustomerList = uploadedVendorCustomerDataBaseIdList
                    .Except(customerList.Select(x => (long)x.KeyId)).ToList();

                if (newCustomerList.Any())
                    customerList.AddRange(dbReader.ReadCustomerList(logContext, customerOptions, newCustomerList));
            }
            
            // This repeats the read condition, so customerList is non-null whenever this upload
            // runs.
            if (customerOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Uploading Customer records ", logContext: logContext);
                await UploadObjectsAsList(customerList);
            }

            // The plain employee list is uploaded only when payroll employee upload is not exactly
            // true. When it is true, the payroll block below sends its own employee records
            // instead.
            if ((employeeOptions?.UploadFromViewpoint ?? false) &&
                employeeOptions?.PrEmployeeOptions?.UploadPrEmployees != true &&
                IntConfig.UploadSyncAllowed(Datatype.Employees, ServiceContext.GetService().SystemId))
            {
                log.Info("Uploading Employee records ", logContext: logContext);
                await UploadObjectsAsList(employeeList);
            }

            // The payroll path uploads payroll employees, then direct deposits, then classes, then
            // crafts. It runs even when employeeOptions.UploadFromViewpoint is off, as long as the
            // payroll option is true and employee sync is allowed.
            if (employeeOptions?.PrEmployeeOptions?.UploadPrEmployees == true && IntConfig.UploadSyncAllowed(Datatype.Employees, ServiceContext.GetService().SystemId))
            {
                log.Info("Retrieving Payroll Employee records.", logContext: logContext);
                // Only the payroll employee read takes the options. Direct deposits, classes and
                // crafts are read without filters.
                var prEmployees = dbReader.GetPrEmployees(employeeOptions.PrEmployeeOptions);

                log.Info("Uploading Payroll Employee records ", logContext: logContext);
                await UploadObjectsAsList(prEmployees);

                log.Info("Retrieving Payroll DirectDeposit records.", logContext: logContext);
                var prEmployeeDd = dbReader.GetPrEmployeeDirectDeposits();

                log.Info("Uploading Payroll DirectDeposit records.", logContext: logContext);
                await UploadObjectsAsList(prEmployeeDd);
                
                log.Info("Retrieving Payroll Class records.", logContext: logContext);
                var prClasses = dbReader.GetPrClasses();

                log.Info("Uploading Payroll Class records.", logContext: logContext);
                await UploadObjectsAsList(prClasses);
                
                log.Info("Retrieving Payroll Craft records.", logContext: logContext);
                var prCrafts = dbReader.GetPrCrafts();

                log.Info("Uploading Payroll Craft records.", logContext: logContext);
                await UploadObjectsAsList(prCrafts);
            }

            // Same checks as the job read above, so jobList has been filled and widened by the
            // time it reaches this point.
            if ((jobOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Projects, ServiceContext.GetService().SystemId))
            {
                log.Info("Uploading Job records ", logContext: logContext);
                // Upload Derived List
                var jobCSharpScript = jobOptions.CSharpScript;
                // The job script filter runs after the customer ids were gathered and before the
                // upload, so the filtered list is what gets uploaded and what the original
                // estimates step may page over.
                if (!String.IsNullOrWhiteSpace(jobCSharpScript))
                {
                    var filteredList = await ApplyFilter(jobList, jobCSharpScript);
                    jobList = filteredList.ToList();
                }

                await UploadObjectsAsList(jobList);
                // Project manager mapping failures are reported only after the job upload has
                // finished, using the ManagersArePeopleToo setting from the job options.
                NotifyOfProjectManagerMappingFailures(jobOptions.ManagersArePeopleToo, logContext);
            }

            var jobPhaseOptions = connectorConfig.JobPhaseOptions;
            // Job phases need both project cost code sync and project sync to be allowed.
            if ((jobPhaseOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.ProjectCostCodes, ServiceContext.GetService().SystemId) &&
                IntConfig.UploadSyncAllowed(Datatype.Projects, ServiceContext.GetService().SystemId))
            {
                log.Info("Retrieving and Uploading JobPhase records ", logContext: logContext);
                var jobPhaseList = new List<JobPhase>();

                // In synced mode, phases are collected from every page of 25 synced jobs into one
                // list. That list then goes through the script filter and is uploaded once.
                if (_procoreIntegrationSyncedProjectUploadFlag)
                {
                    var pageLimit = 0;
                    var pageOffset = 25;
                    log.Info("Using Job query for JobPhases.");

                    while (ProcoreSyncedJobArray.Length > pageLimit)
                    {
                        var listOfFilters = ProcoreSyncedJobArray.Skip(pageLimit)
                            .Take(pageOffset);
                        // Each page is reduced to (JCCo, Job) pairs for the reader, and the result
                        // of each page is appended to jobPhaseList.
                        jobPhaseList.AddRange(
                            dbReader.ReadJobPhaseList(logContext, connectorConfig.PhaseOptions,
                                listOfFilters.Select(x => (x.JCCo, x.Job))));
                        pageLimit += pageOffset;
                    }
                }
                else
                {
                    // Without the synced flag a single full read replaces the empty list created
                    // above.
                    jobPhaseList = dbReader.ReadJobPhaseList(logContext, connectorConfig.PhaseOptions);
                }
                

                // Upload Derived List
                var jobPhaseCSharpScript = jobPhaseOptions.CSharpScript;
                // As with equipment and jobs, a non-blank script replaces the list with the
                // filtered result before the upload.
                if (!String.IsNullOrWhiteSpace(jobPhaseCSharpScript))
                {
                    var filteredList = await ApplyFilter(jobPhaseList, jobPhaseCSharpScript);
                    jobPhaseList = filteredList.ToList();
                }

                await UploadObjectsAsList(jobPhaseList);

                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Job Phase Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<JobPhase>("bJCJP", "JCCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }

            var budgetOptions = connectorConfig.BudgetOptions;
            // Original estimates run when either branch holds. The first branch needs
            // UploadOriginalEstimates and budget line sync. The second needs the job phase
            // conditions with the job phase and cost type relationship not switched off.
            if (((budgetOptions?.UploadOriginalEstimates == true) &&
                    IntConfig.UploadSyncAllowed(Datatype.ProjectBudgetLines, ServiceContext.GetService().SystemId)) ||
                ((jobPhaseOptions?.UploadFromViewpoint ?? false) &&
                 IntConfig.UploadSyncAllowed(Datatype.ProjectCostCodes, ServiceContext.GetService().SystemId) &&
                 IntConfig.UploadSyncAllowed(Datatype.Projects, ServiceContext.GetService().SystemId) &&
                 (budgetOptions?.DisableJobPhaseCostTypeRelationship != true))
            )
            {
                log.Info("Uploading Original Estimates");

                // Estimates are paged either over the synced jobs or, when QueryEstimatesByJob is
                // true, over the job list. Only in the remaining case is there one full read.
                if (_procoreIntegrationSyncedProjectUploadFlag || (budgetOptions?.QueryEstimatesByJob == true))
                {
                    var pageLimit = 0;
                    // The page size comes from ProcessingBatchSize and falls back to 25 only when
                    // that value is null.
                    var pageOffset = budgetOptions?.ProcessingBatchSize ?? 25;

                    
                    // In synced mode the pages come from ProcoreSyncedJobArray. Otherwise each job
                    // from the earlier job step becomes a filter pair of Company and JobCode.
                    var dynamicJobList = _procoreIntegrationSyncedProjectUploadFlag
                        ? ProcoreSyncedJobArray
                        : jobList.Select(job =>new JobFilterParameters { JCCo = job.Company, Job = job.JobCode }).ToArray();
                    
                    // For example, with 120 jobs and a batch size of 50, the pages hold 50, 50 and
                    // 20 jobs. Each page is read and uploaded before the next one starts.
                    while (dynamicJobList.Length > pageLimit)
                    {
                        log.Info("Using Job query for JC Original Estimates.");

                        var queryableJobList = dynamicJobList.Skip(pageLimit).Take(pageOffset);
                        
                        var originalEstimatesQuery = dbReader.GetOriginalEstimates(queryableJobList);
                        await UploadObjectsAsList(originalEstimatesQuery);
                        pageLimit += pageOffset;
                    }
                }
                else
                {
                    var originalEstimates = dbReader.GetOriginalEstimates();
                    await UploadObjectsAsList(originalEstimates);
                }

                

                // The estimate deletion check runs after either path, against every HQCo in
                // GroupConfig.
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Original Estimate Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<JcOriginalEstimate>("bJCCH", "JCCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }
            
            // Materials, departments and contacts are each read in full and uploaded in one call.
            // Only departments also need sync to be allowed for their datatype.
            if (connectorConfig.MaterialOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Uploading Materials.");
                var materials = dbReader.GetMaterials();
                await UploadObjectsAsList(materials);
            }

            if ((connectorConfig.JobMasterDepartmentOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Departments, ServiceContext.GetService().SystemId))
            {
                log.Info("Uploading job master departments.");
                var departments = dbReader.GetJobMasterDepartments();
                await UploadObjectsAsList(departments);
            }

            if (connectorConfig.ContactOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Uploading contacts.");
                var contacts = dbReader.GetContacts();
                await UploadObjectsAsList(contacts);
            }

            var firmOptions = connectorConfig.FirmOptions;
            // Firms need only vendor sync, while firm contacts also need vendor contact sync.
            // Project firms also need job upload and project sync.
            if ((firmOptions?.UploadFirms ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Vendors, ServiceContext.GetService().SystemId))
            {
                log.Info("Uploading PM Firms");
                var firms = dbReader.ReadFirmList();
                await UploadObjectsAsList(firms);
            }

            if ((firmOptions?.UploadFirmContracts ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.VendorContacts, ServiceContext.GetService().SystemId) &&
                IntConfig.UploadSyncAllowed(Datatype.Vendors, ServiceContext.GetService().SystemId))
            {
                log.Info("Uploading PM Firm Contacts");
                var pmFirmContacts = dbReader.GetProjectManagementFirmContacts();
                await UploadObjectsAsList(pmFirmContacts);
            }

            // Project firms and project vendor relationships are uploaded together, in that order,
            // under one condition.
            if ((jobOptions?.UploadFromViewpoint ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Projects, ServiceContext.GetService().SystemId) &&
                (firmOptions?.UploadPMProjectFirms ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Vendors, ServiceContext.GetService().SystemId))
            {
                log.Info("Uploading PM Project Firms");
                var pmProjectFirms = dbReader.GetProjectManagementProjectFirms();
                await UploadObjectsAsList(pmProjectFirms);

                log.Info("Uploading Project Vendor Relationships");
                var projectVendorRelationships = dbReader.GetProjectVendors();
                await UploadObjectsAsList(projectVendorRelationships);
            }

            var subcontractsOptions = connectorConfig.SubcontractOptions;
            // Subcontracts, their items, inclusions and exclusions, and change orders are uploaded
            // in that order. This happens either per page of 25 synced jobs or in one full read.
            if ((subcontractsOptions?.UploadSubcontracts ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.Subcontracts, ServiceContext.GetService().SystemId))
            {
                // The insurance set id column is read from Config.SubcontractOptions and stays
                // null when it is not set.
                string insuranceSetIdColName = null;
                if (Config.SubcontractOptions?.InsuranceSetIdColName != null)
                    insuranceSetIdColName = Config.SubcontractOptions.InsuranceSetIdColName;

                if (_procoreIntegrationSyncedProjectUploadFlag)
                {
                    var pageLimit = 0;
                    var pageOffset = 25;
                    
                    log.Info("Using Job query for Subcontracts, Items, and Change Orders.");

                    // Each page is completed across all four record types before the next page
                    // starts. With 30 synced jobs, the first 25 jobs get all four uploads before
                    // the last 5 are read.
                    while (ProcoreSyncedJobArray.Length > pageLimit)
                    {
                        var subset = ProcoreSyncedJobArray.Skip(pageLimit).Take(pageOffset);
                        var subcontracts = dbReader.GetSubcontracts(insuranceSetIdColName, subset);
                        await UploadObjectsAsList(subcontracts);
                        
                        var subContractItems = dbReader.GetSubcontractItems(subset);
                        await UploadObjectsAsList(subContractItems);
                        
                        var subContractInclusionsAndExclusions = dbReader.GetInclusionsAndExclusions(subset);
                        await UploadObjectsAsList(subContractInclusionsAndExclusions);
                        
                        var subContractChangeOrders = dbReader.GetSubcontractChangeOrders(subset);
                        await UploadObjectsAsList(subContractChangeOrders);
                        
                        pageLimit += pageOffset;
                    }
                }
                else
                {
                    log.Info("Uploading Sub Contracts");
                    var subContracts = dbReader.GetSubcontracts(insuranceSetIdColName);
                    await UploadObjectsAsList(subContracts);
                
                    log.Info("Uploading Sub Contract Items");
                    var subContractItems = dbReader.GetSubcontractItems();
                    await UploadObjectsAsList(subContractItems);
                
                    var subContractInclusionsAndExclusions = dbReader.GetInclusionsAndExclusions();
                    await UploadObjectsAsList(subContractInclusionsAndExclusions);
                
                    log.Info("Uploading Sub Contract Change Orders");
                    var subContractChangeOrders = dbReader.GetSubcontractChangeOrders();
                    await UploadObjectsAsList(subContractChangeOrders);
                }

                // Deletion checks cover subcontract headers, items and change orders, all by SLCo
                // for every HQCo in GroupConfig.
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Subcontract Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<Subcontract>("bSLHD", "SLCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());

                    await SetDeletedRecordsForTable<SubcontractItem>("bSLIT", "SLCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());

                    log.Info("Checking for Subcontract Change Order Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<SubcontractChangeOrder>("bSLCD", "SLCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }

            var purchaseOrderOptions = connectorConfig.PurchaseOrderOptions;
            // Purchase orders follow the same paged or full pattern as subcontracts. Each read is
            // also passed the option's MinimumOrderDate.
            if ((purchaseOrderOptions?.UploadPurchaseOrders ?? false) &&
                IntConfig.UploadSyncAllowed(Datatype.PurchaseOrders, ServiceContext.GetService().SystemId))
            {
                if (_procoreIntegrationSyncedProjectUploadFlag)
                {
                    var pageLimit = 0;
                    var pageOffset = 25;
                    log.Info("Using Job query for PurchaseOrders, Items, and Change Orders.");

                    while (ProcoreSyncedJobArray.Length > pageLimit)
                    {
                        var subset = ProcoreSyncedJobArray.Skip(pageLimit).Take(pageOffset);
                        // The same MinimumOrderDate is passed to the order, item and change order
                        // reads on each page.
                        var purchaseOrders =
                            dbReader.GetPurchaseOrders(subset, purchaseOrderOptions.MinimumOrderDate);
                        await UploadObjectsAsList(purchaseOrders);

                        var purchaseOrderItems =
                            dbReader.GetPurchaseorderItems(subset, purchaseOrderOptions.MinimumOrderDate);
                        await UploadObjectsAsList(purchaseOrderItems);
                        
                        var purchaseOrderChangeOrders =
                            dbReader.GetPurchaseOrderChangeOrders(subset, purchaseOrderOptions.MinimumOrderDate);
                        await UploadObjectsAsList(purchaseOrderChangeOrders);

                        pageLimit += pageOffset;    
                    }
                }
                else
                {
                    log.Info("Uploading PurchaseOrders");
                    var purchaseOrders =
                        dbReader.GetPurchaseOrders(orderDate: purchaseOrderOptions.MinimumOrderDate);
                    await UploadObjectsAsList(purchaseOrders);

                    log.Info("Uploading PurchaseOrder Items");
                    var purchaseOrderItems =
                        dbReader.GetPurchaseorderItems(orderDate: purchaseOrderOptions.MinimumOrderDate);
                    await UploadObjectsAsList(purchaseOrderItems);

                    log.Info("Uploading PurchaseOrder Change Orders");
                    var purchaseOrderChangeOrders =
                        dbReader.GetPurchaseOrderChangeOrders(orderDate: purchaseOrderOptions.MinimumOrderDate);
                    await UploadObjectsAsList(purchaseOrderChangeOrders);
                }
                

                // Shipping locations are read in full once, whichever mode ran above, and only
                // when their own option is on.
                if (purchaseOrderOptions?.UploadPurchaseOrderShippingLocations ?? false)
                {
                    log.Info("Uploading PurchaseOrder ShippingLocations");
                    var shippingLocations = dbReader.GetPurchaseOrderShippingLocations();
                    await UploadObjectsAsList(shippingLocations);
                }

                // Deletion checks cover purchase order headers, items and change orders, all by
                // POCo.
                if (SystemConfig?.AuditViewpointDeletions ?? false)
                {
                    log.Info("Checking for Purchase Order Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<PurchaseOrder>("bPOHD", "POCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());

                    await SetDeletedRecordsForTable<PurchaseOrderItem>("bPOIT", "POCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());

                    log.Info("Checking for Purchase Order Change Order Deletions", logContext: logContext);
                    await SetDeletedRecordsForTable<PurchaseOrderChangeOrder>("bPOCD", "POCo", dbReader.GroupConfig.Select(a => a.HQCo).ToArray());
                }
            }
            
            var submittalOptions = connectorConfig.SubmittalOptions;
            // Submittals are uploaded first. Attachments are then gathered only if their option is
            // also on.
            if (submittalOptions?.UploadSubmittals ?? false)
            {
                log.Info("Uploading Submittals");
                var submittals = dbReader.GetSubmittals();
                await UploadObjectsAsList(submittals);
                
                if (submittalOptions?.UploadSubmittalAttachments ?? false)
                {
                    log.Info("Uploading Submittal Attachments");
                    // The dictionary is fetched by passing the name "GetSubmittalsWithAttachments"
                    // and is then handed to GetAttachments. The RFI step below uses the same two
                    // calls with its own name.
                    var submittalUidSdbIdDictionary = await GetAttachmentUidSdbIdDictionary("GetSubmittalsWithAttachments");
                    await GetAttachments(submittalUidSdbIdDictionary);
                }
            }

            var rfiOptions = connectorConfig.RfiOptions;
            // RFIs are uploaded before their responses, and RFI attachments are handled only after
            // both uploads.
            if (rfiOptions?.UploadRFIS ?? false)
            {
                log.Info("Uploading PM RFIs");
                var pmRequestForInfo = dbReader.GetPmRequestForInfos();
                await UploadObjectsAsList(pmRequestForInfo);

                log.Info("Uploading PM RFI Responses");
                var pmRequestForInfoResponses = dbReader.GetPmRequestForInfoResponses();
                await UploadObjectsAsList(pmRequestForInfoResponses);
                
                if (rfiOptions?.UploadRfiAttachments ?? false)
                {
                    log.Info("Uploading Rfi Attachments");
                    var rfiUidSdbIdDictionary = await GetAttachmentUidSdbIdDictionary("GetRfisWithAttachments");
                    await GetAttachments(rfiUidSdbIdDictionary);
                }
            }

            var purchaseOrderReceiptOptions = connectorConfig.PurchaseOrderReceiptOptions;
            // Receipts are filtered by the minimum order date from PurchaseOrderOptions, even when
            // the purchase order upload itself is off.
            if (purchaseOrderReceiptOptions?.UploadPurchaseOrderReceipts ?? false)
            {
                log.Info("Uploading Purchase Order Receipts.", logContext: logContext);

                await UploadObjectsAsList(dbReader.GetPurchaseOrderReceipts(connectorConfig?.PurchaseOrderOptions.MinimumOrderDate));
            }

            // AP transaction headers and details each have their own option and are read in full
            // without filters.
            if (connectorConfig.ApTransactionHeaderOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Uploading Ap Transaction Headers", logContext: logContext);

                await UploadObjectsAsList(dbReader.GetApTransactionHeaders());
            }

            if (connectorConfig.ApTransactionDetailOptions?.UploadFromViewpoint ?? false)
            {
                log.Info("Uploading Ap Transaction Details", logContext: logContext);

                await UploadObjectsAsList(dbReader.GetApTransactionDetails());
            }

            // Both the job cost detail option and the synced-project flag are required. Without
            // the flag, job cost details are not uploaded on this pass.
            if ((connectorConfig.JobCostDetailOptions?.UploadFromViewpoint ?? false) && _procoreIntegrationSyncedProjectUploadFlag)
            {
                log.Info("Using Job query for Job Details.");

                // Job cost details upload one job per reader call, and only for jobs whose job cost
                // transaction sync is enabled. This step runs only when the synced-project flag is set.
                foreach (var filter in ProcoreSyncedJobArray.Where(x => x.JobCostTransactionsSyncEnabled))
                {
                    log.Info($"Uploading Job Cost Details for Job {filter.Job}", logContext: logContext);
                    await UploadObjectsAsList(dbReader.GetJobDetails(filter));
                }
            }
        }
    }
}
