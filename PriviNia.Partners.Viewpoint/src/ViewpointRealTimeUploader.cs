/*
 * Runs as a recurring service that uploads Viewpoint jobs, customers and employees soon after they
 * change, using the monitor table and triggers managed by VPWatcher. When configuration enables
 * real-time upload, the constructor builds the reader, SQL helper and watcher and creates the
 * monitor table and triggers; a failure there disables the runner. Each RunAsync call runs
 * CheckForUpdates. It reads the newest watch records, splits them by source table, reads the
 * matching rows, uploads them through the API communicator and deletes the watch records whose
 * rows were uploaded. Records that fail to upload stay in the table for a later run.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors;
using PriviNia.Partners.Viewpoint.Models;
using SqlHelper;

namespace PriviNia.Partners.Viewpoint
{
    public class ViewpointRealTimeUploader : IRecurringServiceRunner
    {
        /// <summary>
        /// Looks like server side minimum is every 30 seconds.
        /// </summary>
        public int IntervalInSeconds
        {
            get { return 60; }
        }
        public ViewpointUploadConfig Config { get; set; }

        public int OrganizationId { get; set; }

        public LogContext LogContext;

        public int ServiceId { get; set; }

        public bool Enabled { get; set; }

        public ILogger log { get; set; }

        public ViewpointSqlHelper Helper { get; set; }

        private readonly IPriviNiaApiCommunicator _communicator;

        private readonly VPWatcher _vpWatcher;

        private readonly ViewpointDatabaseReader _reader;

        public ViewpointRealTimeUploader(IPriviNiaApiCommunicator priviNiaCommunicator,
            PriviNia.Core.ApiSystemModels.ServiceConfigurationBase serviceConfiguration)
        {
            OrganizationId = serviceConfiguration.Organization.Id;
            ServiceId = serviceConfiguration.Service.Id;
            log = new Logger(typeof (ViewpointRealTimeUploader));
            LogContext = new LogContext();
            LogContext.OrganizationId = OrganizationId;
            Config = serviceConfiguration.ConfigurationAs<ViewpointUploadConfig>();

            // When disabled, the constructor returns before the communicator, reader, helper and
            // watcher are assigned, so they stay null and RunAsync has to stop on Enabled.
            if (!Config.EnableRealTime)
            {
                log.Debug("RealTime Upload is disabled by configuration.", logContext:LogContext);
                Enabled = false;
                return;
            }
            Enabled = true;
            _communicator = priviNiaCommunicator;
            _reader = new ViewpointDatabaseReader(Config, Config.ViewPointDbConnectionString, OrganizationId, log);
            Helper = new ViewpointSqlHelper(Config.ViewPointDbConnectionString, log);
            _vpWatcher = new VPWatcher(OrganizationId, Helper, Config.DefaultCompany, log);

            log.Debug("Creating WatcherTable and any Sql Triggers that may be missing");
            // A failure here is logged and disables the runner instead of failing construction;
            // CreateSqlObjects has already logged and set Enabled to false before rethrowing.
            try
            {
                CreateSqlObjects();
            }
            catch (Exception ex)
            {
                log.Error("Error creating required Sql objects for Viewpoint RealTime Uploader. Setting status to 'disabled'.", ex, LogContext);
                Enabled = false;
            }
        }

        /// <summary>
        /// Runs synchronously despite the async signature; an exception from CheckForUpdates, such
        /// as a failed read, surfaces through the returned task.
        /// </summary>
        public async Task RunAsync()
        {
            if (!Enabled)
            {
                return;
            }
            CheckForUpdates();
        }

        public void CheckForUpdates()
        {
            List<WatchRecord> foundRecords;

            using (var connection = Helper.CreateNewConnection())
            {
                // The existence check does not use the new connection. When the table is missing,
                // CreateSqlObjects rebuilds it and the triggers on a separate connection.
                // ReadFromMonitorTable then reopens the closed connection.
                if (!Helper.TableExists(_vpWatcher.TableName))
                {
                    log.Warn($"Monitor table '{_vpWatcher.TableName}' not found.", logContext: LogContext);
                    connection.Close();
                    CreateSqlObjects();
                }

                foundRecords = _vpWatcher.ReadFromMonitorTable(connection);
               
            }
            if (!foundRecords.Any())
            {
                return;
            }

            log.Debug($"Found {foundRecords.Count} records in the Watcher table", logContext:LogContext);

            // Only these three are checked, matching the three tables CreateSqlObjects can put
            // triggers on. Each one rethrows read errors, so a failure for customers skips
            // employees and jobs in this run, and their watch records wait for the next.
            FindCustomers(foundRecords);
            FindEmployees(foundRecords);
            FindJobs(foundRecords);
        }

        /// <summary>
        /// Keeps only the watch records from bJCJM, reads the jobs with those KeyIds and passes
        /// both lists to ProcessFoundRecords. The Find methods below follow the same pattern, each
        /// with its own source table, options and endpoint name.
        /// </summary>
        public void FindJobs(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "bJCJM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                // Only read errors reach this catch and are rethrown; upload errors are swallowed
                // inside ProcessFoundRecords.
                List<Job> jobList = _reader.ReadJobList(LogContext, Config.JobOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(jobList, watchList, "Jobs");
            }
            catch (Exception e)
            {
                log.Error("Error uploading Jobs real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        public void FindEmployees(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "bHRRM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                List<Employee> employeeList = _reader.ReadEmployeeList(LogContext, Config.EmployeeOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(employeeList, watchList, "Employees");
            }
            catch (Exception e)
            {
                log.Error("Error uploading Employees real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        public void FindCustomers(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "bARCM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                List<Customer> customerList = _reader.ReadCustomerList(LogContext, Config.CustomerOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(customerList, watchList, "Customers");

            }
            catch (Exception e)
            {
                log.Error("Error uploading Customers real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        public void FindVendors(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "bAPVM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                List<Vendor> vendorList = _reader.ReadVendorList(LogContext, Config.VendorOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(vendorList, watchList, "Vendors");

            }
            catch (Exception e)
            {
                log.Error("Error uploading Vendors real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        public void FindFirms(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "PMFM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                List<Firm> firmList = _reader.ReadFirmList(LogContext, Config.FirmOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(firmList, watchList, "Firms");

            }
            catch (Exception e)
            {
                log.Error("Error uploading Firms real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        public void FindEquipmentCats(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "bEMCM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                var equipCatList = _reader.ReadEquipmentCategoryList(LogContext, Config.EquipmentOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(equipCatList, watchList, "EquipmentCategories");
            }
            catch (Exception e)
            {
                log.Error("Error uploading Equipment Categories real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        public void FindEquipment(List<WatchRecord> watchList)
        {
            watchList = LimitWatchRecordsToSingleTable(watchList, "bEMEM");
            if (!watchList.Any())
            {
                return;
            }

            try
            {
                List<Equipment> equipmentList = _reader.ReadEquipmentList(LogContext, Config.EquipmentOptions, watchList.Select(w => w.KeyId).ToList());
                ProcessFoundRecords(equipmentList, watchList, "Equipment");
            }
            catch (Exception e)
            {
                log.Error("Error uploading Equipment real-time" + e.Message, e, LogContext);
                throw;
            }
        }

        /// <summary>
        /// Uploads the records, then deletes from the monitor table each watch record whose KeyId
        /// appears in the received list. A watch record with no matching row is logged as an error
        /// and left in the table. If the upload throws, nothing is deleted, so the same changes are
        /// retried next run. If nothing was received, the upload is still attempted with an empty
        /// list, but no watch records are deleted or logged.
        /// </summary>
        public void ProcessFoundRecords<T>(List<T> recievedRecords, List<WatchRecord> watchList, string objectName) where T : ViewpointRecordBase
        {
            try
            {
                UploadRecords(recievedRecords, objectName);
            }
            catch (Exception)
            {
                return;
                //Don't want to log a second time.
            }

            if (recievedRecords.Any())
            {
                // One connection serves every delete; RemoveWatchRecordFromTable opens it on first
                // use and leaves it open.
                using (var connection = Helper.CreateNewConnection())
                {
                    //Remove the ones that were just uploaded
                    foreach (var record in watchList)
                    {
                        // Matching is by KeyId alone, since the caller has already limited
                        // watchList to a single source table.
                        if (recievedRecords.Any(r => r.KeyId == record.KeyId))
                        {
                            _vpWatcher.RemoveWatchRecordFromTable(record, connection);
                        }
                        else
                        {
                            log.Error($"Error Processing {objectName} in VP Real-Time Uploader: No record with KeyId {record.KeyId} was retrieved from table '{record.SourceTable}'.", logContext:LogContext);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts the whole list to an endpoint named from objectName; for example 'Jobs' gives
        /// 'Viewpoint/JobsList'. A blank objectName throws before any upload, and communicator
        /// errors are logged here and rethrown for ProcessFoundRecords to catch.
        /// </summary>
        private void UploadRecords<TViewpointBase>(List<TViewpointBase> records, string objectName) 
            where TViewpointBase : ViewpointRecordBase
        {
            if (string.IsNullOrWhiteSpace(objectName))
            {
                throw new ArgumentNullException(nameof(objectName));
            }
            string endpointName = "Viewpoint/" + objectName + "List";
            try
            {
                _communicator.UploadStaticObject(records, endpointName, true);
            }
            catch (Exception e)
            {
                log.Error($"Error uploading records in real-time to endpoint '{endpointName}'", e, LogContext);
                throw;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the SourceTable value the trigger wrote, which is the
        /// source table name passed to CreateTriggerIfNotExists.
        /// </summary>
        private static List<WatchRecord> LimitWatchRecordsToSingleTable(List<WatchRecord> records, string tableName)
        {
            return records.Where(r => r.SourceTable == tableName).ToList();
        }

        /// <summary>
        /// Builds the list of source tables to watch from the upload options, pairing each with the
        /// column whose value becomes the Company of its watch rows. It then creates the monitor
        /// table and any missing triggers on one connection. Any error disables the runner and is
        /// rethrown.
        /// </summary>
        public void CreateSqlObjects()
        {
            List<Tuple<string, string>> triggerTables = new List<Tuple<string, string>>();
            if (Config.JobOptions.UploadFromViewpoint)
            {
                // Only jobs, customers and employees can get triggers; when none of them is
                // enabled, only the monitor table is created.
                triggerTables.Add(new Tuple<string, string>("bJCJM", "JCCo"));
            }
            if (Config.CustomerOptions.UploadFromViewpoint)
            {
                triggerTables.Add(new Tuple<string, string>("bARCM", "CustGroup"));
            }
            if (Config.EmployeeOptions.UploadFromViewpoint)
            {
                triggerTables.Add(new Tuple<string, string>("bHRRM", "HRCo"));
            }

            try
            {
                using (var connection = Helper.CreateNewConnection())
                {
                    _vpWatcher.CreateMonitorTableIfNotExists(connection);
                    foreach (var table in triggerTables)
                    {
                        _vpWatcher.CreateTriggerIfNotExists(table.Item1, table.Item2, connection);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Error creating Sql Object. Real-Time updatind will be disabled for now.", e, LogContext);
                Enabled = false;
                throw;
            }
        }
    }
}
