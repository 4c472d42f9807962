/*
 * Pulls pending records from the partner API and writes them into a remote SQL Server database,
 * then posts each record's resulting key back to the API. RunAsync drives one run: for every
 * entity kind switched on in Config it fetches records through GetFromObjectProcessor and hands
 * them to a Download method. That method checks the remote table for an existing row, inserts new
 * rows through a web service client or a generated INSERT, updates existing ones with a generated
 * UPDATE, and reports the key through SetCode. Scale tickets take a separate path and are written
 * to CSV files. The SQL builders take table and column names from the mapped model's type and
 * property names, and most of their queries also filter on the configured company code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using AutoMapper;
using CsvHelper;
using CsvHelper.Configuration;
using CsvConfiguration = CsvHelper.Configuration.Configuration;
using CsvHelper.TypeConversion;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Csv;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using PriviNia.Partners.SeltaZa.Sdx;
using WO_ADDRESS_MC = PriviNia.Partners.SeltaZa.RemoteDatabase.WO_ADDRESS_MC;
using ScaleTicket = PriviNia.Partners.SeltaZa.Models.ScaleTicket;
using PreTimeCard = PriviNia.Partners.SeltaZa.Models.PreTimeCard;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// The attribute gives the runner a display name and passes SeltaZaDownloadConfig, the same
    /// type the generic base class is closed over, so Config in every method below is a
    /// SeltaZaDownloadConfig.
    /// </summary>
    [ServiceRunner("SeltaZa Downloader - Connector Service", typeof(SeltaZaDownloadConfig))]
    public class SeltaZaDownloaderBaseConnector : ServiceRunner<SeltaZaDownloadConfig>
    {
        #region Fields
        /// <summary>
        /// The one API client, set in the constructor. It is used both to fetch records
        /// (GetFromObjectProcessor) and to post keys back (SetCode).
        /// </summary>
        private IPriviNiaApiCommunicator _apiCommunicator;
        #endregion

        #region Properties

        /// <summary>
        /// Converts API models into table-shaped models, for example Customer into
        /// CR_CUSTOMER_MASTER_MC, whose type name the SQL builders then use as the table name. It
        /// is assigned only at the start of RunAsync, so each Download method relies on RunAsync
        /// having set it first.
        /// </summary>
        public IMapper Mapper { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// MEF supplies each argument by contract name. The configuration and job id go to the base
        /// class, which exposes them to this class as Config, OrganizationId and Log.
        /// </summary>
        [ImportingConstructor]
        public SeltaZaDownloaderBaseConnector(
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId)
        {
            _apiCommunicator = apiCommunicator;
        }

        /// <summary>
        /// The sections run in a fixed order, each guarded by its own Config flag. Customers come
        /// before sites, work orders and contacts because those methods read the list of existing
        /// customer codes from the remote database at call time, so customers inserted earlier in
        /// the same run count as existing. Likewise, sites come before work orders, because work
        /// orders look up their job number among existing Ship_To_ID values.
        /// </summary>
        public async override Task RunAsync()
        {
            Mapper = Models.ModelMapper.GetMapper();
            bool didSucceed = true;
            // One GUID is passed to every web service call of this run, so all inserts made by the
            // run share it. DownloadWoSitesUdfs creates a fresh GUID for each call instead.
            var sessionGuid = Guid.NewGuid();
            Log.Info($"Session started with GUID {sessionGuid}.");
            // Computed once from local time, so every CSV file written in this run carries the
            // same suffix, precise to ten-thousandths of a second.
            var timestamp = DateTime.Now.ToString("yyyyMMddHHmmssffff");

            // The scale ticket export only writes files. It touches neither the remote database
            // nor SetCode.
            if (Config.DownloadCsvScaleTicketsImport.Generate)
            {
                Log.Debug($"Starting Spectrum Scale Ticket Csv Download for Organization {OrganizationId}.");

                // A missing path throws out of RunAsync, so none of the later sections run either.
                if (string.IsNullOrEmpty(Config.DownloadCsvScaleTicketsImport.FilePath))
                {
                    throw new Exception("No path provided to save Scale Ticket Csv files.");
                }

                // The object name becomes the last URL segment of the request built in
                // GetFromObjectProcessor.
                var scaleTickets = await GetFromObjectProcessor<ScaleTicket>("ScaleTicketDownload");

                // Reuses the result when it is already an array, so the sequence is enumerated
                // only once for both the Any check and the writes below.
                var tickets = scaleTickets as ScaleTicket[] ?? scaleTickets.ToArray();
                if (!tickets.Any())
                {
                    Log.Debug("No eligible Scale Tickets found.");
                    // No file is written when there are no tickets. Customers, sites, contacts,
                    // work orders, notes and pre time cards are still processed below.
                }
                else if (Config.DownloadCsvScaleTicketsImport.SeparateByPlant)
                {
                    // Produces one file per distinct Plant_Id. For example, tickets with plants A,
                    // A and B give a file of two rows for A and a file of one row for B. A null or
                    // empty Plant_Id falls back to the file name without a plant prefix.
                    var groupedTickets = tickets.GroupBy(x => x.Plant_Id);
                    Log.Debug("Generating Csv files for each Plant.");
                    foreach (var group in groupedTickets)
                    {
                        await GenerateScaleTicketCsv(group.ToArray(), timestamp, group.Key);
                    }
                }
                else { 
                    await GenerateScaleTicketCsv(tickets, timestamp);
                }

                Log.Debug($"Finished Scale Ticket Csv Download for Organization {OrganizationId}.");
            }
            #region Customer

            if (Config.DownloadCustomers)
            {
                // Request Customers from the server
                var customers = (await GetFromObjectProcessor<Customer>("CustomerDownload")).ToList();
                // An empty list skips DownloadCustomers entirely, so nothing is logged for
                // customers in that case.
                if (customers.Any())
                {
                    didSucceed = await DownloadCustomers(sessionGuid, customers);
                }
            }

            #endregion

            #region WorkOrderAddress

            // A missing WoSiteDownloadOptions block reads as false, turning off both site
            // sections.
            if (Config.WoSiteDownloadOptions?.DownloadWoSites ?? false)
            {
                var woSites = (await GetFromObjectProcessor<WorkOrderAddress>("WorkOrderAddressDownload")).ToList();
                if (woSites.Any())
                {
                    didSucceed = await DownloadWoSites(sessionGuid, woSites);
                }
            }

            #endregion

            #region WorkOrderAddress UDF
            if (Config.WoSiteDownloadOptions?.DownloadWoSitesUDF ?? false)
            {
                var woSitesUdf = (await GetFromObjectProcessor<WoSitesUserDefinedFields>("WoSitesUdfDownload")).ToList();
                // WoSiteDownloadOptions cannot be null here, because the condition above is true
                // only when the options object exists.
                string UserDefSeqUDF1 = Config.WoSiteDownloadOptions.UserDefSeqUDF1;
                // Collects the distinct Code values of the returned records. The configured
                // sequence code must be one of them for any update to run. With no records the set
                // is empty, so the else branch logs the message.
                var validUsrDefSeq = woSitesUdf.Select(a => a.Code).Distinct();
                if (validUsrDefSeq.Contains(UserDefSeqUDF1))
                {
                    if (woSitesUdf.Any())
                        {
                        didSucceed &= await DownloadWoSitesUdfs(sessionGuid, woSitesUdf, UserDefSeqUDF1);
                    }
                } else
                {
                    Log.Info("Failed Updation of the Work order Address' UDF as valid User defined Sequence was not provided");
                }
            }

            #endregion

            #region Contact

            if (Config.DownloadContacts)
            {
                // All four lists are fetched before the check below, even when there are no
                // contacts. DownloadContacts pairs phones, addresses and customer contacts with
                // each PaContact through PaContactServiceDbId.
                var paPhones = (await GetFromObjectProcessor<PaPhone>("PaPhoneDownload")).ToList();
                var paAddresses = (await GetFromObjectProcessor<PaAddress>("PaAddressDownload")).ToList();
                var paContacts = (await GetFromObjectProcessor<PaContact>("PaContactDownload")).ToList();
                var crContacts = (await GetFromObjectProcessor<CrContact>("CrContactDownload")).ToList();

                // Only the PaContact count decides. Phones, addresses or customer contacts with no
                // matching PaContact are never written.
                if (paContacts.Any())
                {
                    didSucceed &= await DownloadContacts(paPhones, paContacts, paAddresses, crContacts);
                }
            }
            #endregion

            #region WorkOrders
            if (Config.DownloadWorkOrders)
            {
                // Work orders need both their customer and their site (job number) to exist
                // remotely before they can be inserted; see DownloadWorkOrders.
                var workOrders = (await GetFromObjectProcessor<WorkOrder>("WorkOrdersDownload")).ToList();
                if (workOrders.Any())
                {
                    didSucceed &= await DownloadWorkOrders(sessionGuid, workOrders);
                }
            }
            #endregion

            #region WorkOrderNotes
            if (Config.DownloadWorkOrderNotes)
            {
                // Notes are matched on Notes_Key alone and have no prerequisite lookups.
                var workOrderNotes = (await GetFromObjectProcessor<WorkOrderNote>("WorkOrderNotesDownload")).ToList();
                if (workOrderNotes.Any())
                {
                    didSucceed &= await DownloadWorkOrderNotes(sessionGuid, workOrderNotes);
                }
            }
            #endregion
            #region PreTimeCards

            if (Config.DownloadPreTimeCards)
            {
                // Unlike the other sections, the object name comes from a constant on
                // SeltaZaObjectProcessor rather than a string literal.
                var preTimeCards = (await GetFromObjectProcessor<PreTimeCard>(SeltaZaObjectProcessor.PreTimeCardDownload)).ToList();

                if (preTimeCards.Any())
                {
                    await DownloadPreTimeCards(sessionGuid, preTimeCards);
                }
            }

            #endregion

        }

        //Fetches the Codes from the Remote DB to check whether the code from local db exists.
        private List<string> FetchCodes<T>(IEnumerable<T> objectToSelect,string identity)
        {
            // Only the type T matters. GenerateSelectStatements ignores the values in
            // objectToSelect, so callers pass an empty list of the table model. For example, an
            // empty List<CR_CUSTOMER_MASTER_MC> with "Customer_Code" returns every customer code
            // in that table for the configured company. The transaction is used only for this read
            // and is committed once the reader is closed.
            List<string> codes = new List<string>();
            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
				{
					var reader = GenerateSelectStatements(objectToSelect, conn, trans);
					while (reader.Read())
					{
						// Values are trimmed so they compare equal to the callers' trimmed codes
						// even when the column pads them. A DBNull value converts to an empty
						// string, so the list never holds null.
						codes.Add(Convert.ToString(reader[identity]).Trim());
					}
					reader.Close();
					trans.Commit();
				}
            }
            return codes;
		}
		#endregion

		#region Download Methods

		/// <summary>
		/// Each customer with a code is looked up by Customer_Code. New customers go through the
		/// web service and then have their stored code read back; existing ones get a generated
		/// UPDATE. The return value is true when no insert was rejected by the service. Failed
		/// updates and caught exceptions are logged but do not change it.
		/// </summary>
		private async Task<bool> DownloadCustomers(Guid sessionGuid, IEnumerable<Customer> customers)
        {
            var successful = 0;
            var recordsUpdated = 0;
            var failed = 0;
            var failedToUpdate = 0;
            string errorUpdateList = string.Empty;
            var errorList = string.Empty;

            Log.Info("Downloading Customers.");

            var service = new AddCustomerService(Config.BaseUrl);

            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();

                foreach (var customer in customers)
                {
                    // Customers without a code are skipped silently: no counter changes and no key
                    // is posted.
                    if (customer.Code != null)
                    {
                        var mappedCustomer = Mapper.Map<CR_CUSTOMER_MASTER_MC>(customer);

                        bool updateStatus = false;
                        // Counts rows whose left-trimmed Customer_Code and Company_Code match.
                        // Zero selects the insert path and any positive count selects the update
                        // path. No transaction is passed because none is open on the connection at
                        // this point.
                        var doUpdate = GenerateSelectStatement(mappedCustomer, "Customer_Code", conn);

                        if (doUpdate == 0)
                        {
                            // The insert itself happens in the web service, outside this
                            // connection. The transaction only wraps the read-back of the stored
                            // code. If an exception occurs before the commit, disposing the
                            // transaction rolls back a transaction that holds only that read.
                            using (var trans = conn.BeginTransaction())
                            {
                                try
                                {
                                    // Customers are created only through the service call. A
                                    // response that is not successful is counted as a failure with
                                    // the response text kept for the summary log.
                                    var response = service.AddCustomer(Config.AuthorizationId, sessionGuid, customer.CompanyCode, customer);

                                    if (response.IsSuccessful)
                                    {

                                        // Reads back the key as the remote table stores it, which
                                        // may differ in padding from customer.Code. If no row
                                        // matches, code is null and that null is what gets posted.
                                        var code = GenerateSelectCodeStatement(mappedCustomer, "Customer_Code", conn, trans);
                                        successful++;
                                        // An inactive customer ("I") is inserted and then sent
                                        // through the update block below too, so the mapped row's
                                        // values are written over the freshly created row.
                                        if (customer.Status == "I")
                                        {
                                            updateStatus = true;
                                        }
                                        trans.Commit();
                                        // The key is posted only after the commit. An exception
                                        // from SetCode is caught below, is not counted as a
                                        // failure, and leaves the insert in place.
                                        await SetCode<Customer>(customer.ServiceDbId, code);
                                    }
                                    else
                                    {
                                        errorList = errorList + Environment.NewLine + $"Customer ID {customer.ServiceDbId} failed to insert. Error: {response}";
                                        failed++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Exceptions are logged but not counted in failed, so they do
                                    // not affect the return value.
                                    Log.Error("An error occurred when trying to download a Customer", ex);
                                }
                            }
                        }

                        // Runs for rows that already existed, and for inactive customers just
                        // inserted above. A failed insert leaves updateStatus false, so nothing is
                        // updated.
                        if (doUpdate > 0 || updateStatus)
                        {
                            using (var trans = conn.BeginTransaction())
                            {
                                try
                                {
                                    // GenerateUpdateStatement returns a command with no
                                    // connection. Both Connection and Transaction must be set,
                                    // because SqlCommand refuses to execute on a connection that
                                    // has a pending local transaction unless the command is
                                    // enlisted in it.
                                    var command = GenerateUpdateStatement(mappedCustomer, "Customer_Code");
                                    command.Connection = conn;
                                    command.Transaction = trans;
                                    int effectedRows = command.ExecuteNonQuery();
                                    // This counts update attempts, not successes. Three updates
                                    // with one affecting zero rows log "Updated 3, Failed 1".
                                    recordsUpdated++;
                                    if (effectedRows > 0)
                                    {
                                        trans.Commit();
                                        // On update, the customer's own Code is posted rather than
                                        // a value read back from the table.
                                        await SetCode<Customer>(customer.ServiceDbId, customer.Code);
                                    }
                                    else
                                    {
                                        errorUpdateList = errorUpdateList + Environment.NewLine + $"Customer ID {customer.ServiceDbId} failed to update.";
                                        failedToUpdate++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Update exceptions are logged at Info level with the message
                                    // only, and no counter changes.
                                    Log.Info(ex.Message);
                                }
                            }
                        }
                    }

                }
            }
            Log.Info($"Customer: Inserted {successful}, Failed {failed}");
            if (failed > 0)
            {
                Log.Error(errorList);
            }
            Log.Info($"Customer: Updated {recordsUpdated}, Failed {failedToUpdate}");

            if (failedToUpdate > 0)
            {
                Log.Error(errorUpdateList);
            }
            // Only insert failures decide the result, so a run with failed updates still returns
            // true.
            return failed == 0;
        }

        /// <summary>
        /// Follows the same insert-or-update flow as DownloadCustomers, keyed on Ship_To_ID. One
        /// difference: a new site is created only when its ship-to customer already exists in
        /// CR_CUSTOMER_MASTER_MC.
        /// </summary>
        private async Task<bool> DownloadWoSites(Guid sessionGuid, IEnumerable<WorkOrderAddress> woSites)
        {
            var successful = 0;
            var recordsUpdated = 0;
            var failed = 0;
            var failedToUpdate = 0;
            string errorUpdateList = string.Empty;
            var errorList = string.Empty;

            Log.Info("Downloading WorkOrderAddresses (Sites).");

            var customerCodesFromDB = new List<CR_CUSTOMER_MASTER_MC>();
            // Fetched once before the loop, so any customer inserted by another process during
            // this loop is not seen.
            List<string> customerCodes = FetchCodes(customerCodesFromDB, "Customer_Code");

            var service = new AddWOSiteAddressService.AddWOSiteAddressService(Config.BaseUrl);

            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();
                foreach (var woSite in woSites)
                {
                    var mappedWorkSite = Mapper.Map<WO_ADDRESS_MC>(woSite);

                    var doUpdate = GenerateSelectStatement(mappedWorkSite, "Ship_To_ID", conn);
                    bool updateStatus = false;

                    if (doUpdate == 0)
                    {
                        // Checked only on the insert path, so existing sites are updated
                        // regardless of their customer. A null ShipToCustomerCode never matches,
                        // because the fetched list holds no nulls.
                        if (!customerCodes.Contains(woSite.ShipToCustomerCode?.Trim()))
                        {
                            Log.Info(("Customer " + woSite.ShipToCustomerCode + " does not exists in spectrum. Work Order Address cannot be created. Skipping the record!"));
                            // continue also bypasses the update block, so a skipped site is
                            // neither counted nor reported.
                            continue;
                        }
                        using (var trans = conn.BeginTransaction())
                        {
							try
							{
								var response = service.AddWOSiteAddress(Config.AuthorizationId,
								sessionGuid, woSite.CompanyCode, woSite);
								if (response.IsSuccessful)
								{
									successful++;
									// Inactive sites get the same insert-then-update treatment as
									// inactive customers.
									if (woSite.Status == "I")
									{
										updateStatus = true;
									}
									// The key posted back is the Ship_To_ID as stored remotely, or
									// null when no row matches.
									var code =
										GenerateSelectCodeStatement(mappedWorkSite, "Ship_To_ID", conn, trans);
									trans.Commit();
									await SetCode<WorkOrderAddress>(woSite.ServiceDbId, code);
								}
								else
								{
									errorList = errorList + Environment.NewLine +
										string.Format("WorkOrderAddress ID {0} failed to insert. Error: {1}", woSite.ServiceDbId, response);
									failed++;
								}
							}
							catch (Exception ex)
							{
								Log.Error("An error occurred when trying to download a WorkOrderAddress(Site)", ex);
							}

						}
                    }

                    if (doUpdate > 0 || updateStatus)
                    {
                        using (var trans = conn.BeginTransaction())
                        {
                            try
                            {
                                var command =
                                    GenerateUpdateStatement(mappedWorkSite, "Ship_To_ID");
                                command.Connection = conn;
                                command.Transaction = trans;
                                int effectedRows = command.ExecuteNonQuery();
                                recordsUpdated++;
                                if (effectedRows > 0)
                                {
                                    trans.Commit();
                                    // On update, the site's own Code is posted as its key.
                                    await SetCode<WorkOrderAddress>(woSite.ServiceDbId, woSite.Code);
                                }
                                else
                                {
                                    errorUpdateList = errorUpdateList + Environment.NewLine + $"WorkOrderAddress ID {woSite.ServiceDbId} failed to update.";
                                    failedToUpdate++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Info(ex.Message);
                            }
                        }
                    }
                }
            }
            Log.Info($"WorkOrderAddress(Site): Inserted {successful}, Failed {failed}");
            if (failed > 0)
            {
                Log.Error(errorList);
            }
            Log.Info($"WorkOrderAddress(Site): Updated {recordsUpdated}, Failed to update: {failedToUpdate}");

            if (failedToUpdate > 0)
            {
                Log.Error(errorUpdateList);
            }
            return failed == 0;
        }

        /// <summary>
        /// Makes no database calls. Each record whose Code equals the configured sequence code is
        /// sent to the UDF web service with its own new GUID; other records are skipped without
        /// being counted. The key posted back is the sequence code itself. It returns true when the
        /// service rejected none of the calls; exceptions are logged only.
        /// </summary>
        private async Task<bool> DownloadWoSitesUdfs(Guid sessionGuid, IEnumerable<WoSitesUserDefinedFields> woSitesUdfs,string UserDefSeqUDF1)
        {
            var successfulUDF = 0;
            var failedUDF = 0;

            Log.Info("Downloading WorkOrderAddress' (Sites) UDF.");

            var serviceUDF = new UpdateWOSite_UDFService(Config.BaseUrl);

            foreach (var woSiteUdf in woSitesUdfs)
            {
                try
                {
                    if (woSiteUdf.Code == UserDefSeqUDF1)
                    {
                        var responseUDF = serviceUDF.UpdateWOSite_UDF(Config.AuthorizationId,
                            Guid.NewGuid(), woSiteUdf.CompanyCode, woSiteUdf);
                       
                        if (responseUDF.IsSuccessful)
                        {
                            successfulUDF++;
                            await SetCode<WoSitesUserDefinedFields>(woSiteUdf.ServiceDbId, woSiteUdf.Code);
                        }
                        else
                        {
                            Log.Error(string.Format("WorkOrderAddress UDF {0} failed to update. Error: {1}", woSiteUdf.ServiceDbId, responseUDF));
                            failedUDF++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("An error occurred when trying to download a WorkOrderAddress(Site)", ex);
                }
            }
            Log.Info($"UDF for WorkOrderAddress(Site): Updated {successfulUDF}, Failed {failedUDF}");
            return failedUDF == 0;
        }

        private async Task<bool> DownloadWorkOrders(Guid sessionGuid, IEnumerable<WorkOrder> workOrders)
        {
            var successful = 0;
            var failed = 0;
            var failedToUpdate = 0;
            string errorUpdateList = string.Empty;
            var errorList = string.Empty;

            Log.Info("Downloading Work Orders.");
            var recordsUpdated = 0;

            var customerCodesFromDB = new List<CR_CUSTOMER_MASTER_MC>();
            // Both lookup lists are loaded once, before the connection below is opened. FetchCodes
            // uses its own connection, so there is no clash with the open connection's
            // transactions.
            List<string> customerCodes = FetchCodes(customerCodesFromDB, "Customer_Code");
            var woSiteCodesFromDb = new List<PriviNia.Partners.SeltaZa.RemoteDatabase.WO_ADDRESS_MC>();
            // Holds every Ship_To_ID for the company; a work order's WoJobNumber is checked
            // against it.
            List<string> WoSiteCodes = FetchCodes(woSiteCodesFromDb, "Ship_To_ID");
            var service = new WorkOrderHeaderService(Config.BaseUrl);

            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();
                foreach (var workOrder in workOrders)
                {
                    var mappedWorkOrder = Mapper.Map<WO_HEADER_MC>(workOrder);
                    // Existence is decided by WO_Number and company alone. Unlike customers and
                    // sites, an existing work order goes straight to the update branch with no
                    // status handling.
                    var doUpdate = GenerateSelectStatement(mappedWorkOrder, "WO_Number", conn);
                    if (doUpdate == 0)
                    {
                        // Example: a BillCustomerCode of "C1 " is trimmed to "C1" and must appear
                        // in the trimmed customer list. A null code never matches, so the record
                        // is skipped.
                        if (!customerCodes.Contains(workOrder.BillCustomerCode?.Trim()))
                        {
                            Log.Info(("Customer " + workOrder.BillCustomerCode + " does not exists in spectrum. Work Order cannot be created. Skipping the record!"));
                        }
                        else if (!WoSiteCodes.Contains(workOrder.WoJobNumber?.Trim()))
                        {
                            Log.Info(("Work Order Sites(Job Number) " + workOrder.WoJobNumber + " does not exists in spectrum. Work Order cannot be created. Skipping the record!"));
                        }
                        else
                        {
                            using (var trans = conn.BeginTransaction())

                            {
                                try
                                {
                                    var response = service.AddWorkOrders(Config.AuthorizationId, sessionGuid, workOrder.CompanyCode, workOrder);
                                    if (response.IsSuccessful)
                                    {
                                        successful++;
                                        // The stored WO_Number is read back inside the transaction
                                        // before the commit, and then posted as the work order's
                                        // key.
                                        var code = GenerateSelectCodeStatement(mappedWorkOrder, "WO_Number", conn, trans);
                                        trans.Commit();
                                        await SetCode<WorkOrder>(workOrder.ServiceDbId, code);
                                    }
                                    else
                                    {
                                        errorList = errorList + Environment.NewLine + $"Work Order ID {workOrder.ServiceDbId} failed to insert. Error: {response}";
                                        failed++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("An error occurred when trying to download a WorkOrder", ex);
                                }
                            }
                        }
                    }
                    else
                    {
                        using (var trans = conn.BeginTransaction())

                        {
                            try
                            {
                                // The SET list holds every mapped property except WO_Number and
                                // Company_Code, which instead form the WHERE filter.
                                var command = GenerateUpdateStatement(mappedWorkOrder, "WO_Number");
                                command.Connection = conn;
                                command.Transaction = trans;
                                int effectedRows = command.ExecuteNonQuery();
                                recordsUpdated++;
                                if (effectedRows > 0)
                                {
                                    trans.Commit();
                                    await SetCode<WorkOrder>(workOrder.ServiceDbId, workOrder.Code);
                                }
                                else
                                {
                                    errorUpdateList = errorUpdateList + Environment.NewLine + $"Work Orders ID {workOrder.ServiceDbId} failed to update.";
                                    failedToUpdate++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Info(ex.Message);
                                continue;
                            }
                        }
                    }
                }
            }
            Log.Info($"Work Order: Inserted {successful}, Failed {failed}");
            if (failed > 0)
            {
                Log.Error(errorList);
            }
            Log.Info($"Work Order: Updated {recordsUpdated}, Failed {failedToUpdate}");

            if (failedToUpdate > 0)
            {
                Log.Error(errorUpdateList);
            }
            return failed == 0;
        }
        /// <summary>
        /// Uses the same insert-or-update pattern keyed on Notes_Key, with no prerequisite lookups.
        /// Insert failures list the note's Code, while update failures list its ServiceDbId.
        /// </summary>
        private async Task<bool> DownloadWorkOrderNotes(Guid sessionGuid, IEnumerable<WorkOrderNote> workOrderNotes)
        {
            var successful = 0;
            var failed = 0;
            var failedToUpdate = 0;
            string errorUpdateList = string.Empty;
            var errorList = string.Empty;

            Log.Info("Downloading Work Order Notes.");
            var recordsUpdated = 0;
            var service = new WOHeaderNotesService(Config.BaseUrl);

            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();
                foreach (var workOrderNote in workOrderNotes)
                {
                    var mappedWorkOrderNote = Mapper.Map<PA_NOTES_MC>(workOrderNote);
                    var doUpdate = GenerateSelectStatement(mappedWorkOrderNote, "Notes_Key", conn);
                    if (doUpdate == 0)
                    {
                        using (var trans = conn.BeginTransaction())
                        {
                            try
                            {
                                var response = service.AddWorkOrderNotes(Config.AuthorizationId, sessionGuid, workOrderNote.CompanyCode, workOrderNote);

                                if (response.IsSuccessful)
                                {
                                    // The stored Notes_Key is read back before the commit and
                                    // posted as the note's key.
                                    var code = GenerateSelectCodeStatement(mappedWorkOrderNote, "Notes_Key", conn, trans);
                                    trans.Commit();
                                    successful++;
                                    await SetCode<WorkOrderNote>(workOrderNote.ServiceDbId, code);
                                }
                                else
                                {
                                    errorList = errorList + Environment.NewLine + $"Work Order Notes Key ID {workOrderNote.Code} failed to insert. Error: {response}";
                                    failed++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error("An error occurred when trying to download a Work Order Notes", ex);
                            }
                        }
                    }
                    else
                    {
                        using (var trans = conn.BeginTransaction())

                        {
                            try
                            {
                                var command = GenerateUpdateStatement(mappedWorkOrderNote, "Notes_Key");
                                command.Connection = conn;
                                command.Transaction = trans;
                                int effectedRows = command.ExecuteNonQuery();
                                recordsUpdated++;
                                if (effectedRows > 0)
                                {
                                    trans.Commit();
                                    await SetCode<WorkOrderNote>(workOrderNote.ServiceDbId, workOrderNote.Code);
                                }
                                else
                                {
                                    errorUpdateList = errorUpdateList + Environment.NewLine + $"Work Order Note ID {workOrderNote.ServiceDbId} failed to update.";
                                    failedToUpdate++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Info(ex.Message);
                                continue;
                            }
                        }
                    }
                }
            }
            Log.Info($"Work Order Notes: Inserted {successful}, Failed: {failed}");
            if (failed > 0)
            {
                Log.Error(errorList);
            }
            Log.Info($"Work Order Notes: Updated {recordsUpdated}, Failed: {failedToUpdate}");

            if (failedToUpdate > 0)
            {
                Log.Error(errorUpdateList);
            }
            return failed == 0;
        }

        /// <summary>
        /// Writes contacts straight into the remote tables with generated INSERT and UPDATE
        /// statements, without any web service. A read phase first loads existing phone, address
        /// and contact IDs and customer-contact pairs for the company. Then each PaContact is
        /// processed in its own transaction: phone, then address, then contact, then customer
        /// contact. That order lets each new identity flow into the next record before it is
        /// mapped. It returns true when nothing failed to insert and no exception occurred.
        /// </summary>
        private async Task<bool> DownloadContacts(IEnumerable<PaPhone> paPhones, IEnumerable<PaContact> paContacts, IEnumerable<PaAddress> paAddresses, IEnumerable<CrContact> crContacts)
        {
            int recordsinsertedPaPhones = 0;
            int recordsinsertedPaAddresses = 0;
            int recordsinsertedPaContacts = 0;
            int recordsinsertedCrContacts = 0;
            int recordsUpdatedPaPhones = 0;
            int recordsUpdatedPaAddresses = 0;
            int recordsUpdatedPaContacts = 0;


            int failed = 0;
            int failedToUpdate = 0;
            string errorUpdateList = string.Empty;
            var errorList = string.Empty;
            // The mapped lists serve only to give GenerateSelectStatements its table type, since
            // it ignores their values. Each loop below maps its own record again.
            var mappedPhonesList = Mapper.Map<IEnumerable<PA_PHONE_MASTER>>(paPhones);
            var mappedContactsList = Mapper.Map<IEnumerable<PA_CONTACTS_MASTER>>(paContacts);
            var mappedAddressesList = Mapper.Map<IEnumerable<PA_ADDRESS_MASTER>>(paAddresses);
            var mappedCrContactsList = Mapper.Map<IEnumerable<CR_CUSTOMER_CONTACTS_MC>>(crContacts);
            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        var phoneReader = GenerateSelectStatements(mappedPhonesList, conn, trans);
                        var phoneData = new List<int>();
                        while (phoneReader.Read())
                        {
                            // The cast unboxes, so the column must be int. A different type
                            // throws, which the outer catch turns into a single failure and no
                            // contacts processed.
                            phoneData.Add((int)(phoneReader["Phone_ID"]));
                        }
                        // Each reader is closed before the next query, because a SqlConnection
                        // without multiple active result sets allows only one open reader at a
                        // time.
                        phoneReader.Close();

                        var crContactsReader = GenerateSelectStatements(mappedCrContactsList, conn, trans);
                        var crContactsData = new List<Tuple<int,string>>();
                        while (crContactsReader.Read())
                        {
                            // Stores (Contact_ID, Customer_Code) pairs, so a customer contact
                            // counts as existing only when both values match.
                            crContactsData.Add(new Tuple<int,string>((int)(crContactsReader["Contact_ID"]), (crContactsReader["Customer_Code"].ToString())));
                        }
                        crContactsReader.Close();

                        var addrReader = GenerateSelectStatements(mappedAddressesList, conn, trans);
                        var addrData = new List<int>();
                        while (addrReader.Read())
                        {
                            addrData.Add((int)(addrReader["Addr_ID"]));
                        }
                        addrReader.Close();

                        var paContactReader = GenerateSelectStatements(mappedContactsList, conn, trans);
                        var contactsData = new List<int>();
                        while (paContactReader.Read())
                        {
                            contactsData.Add((int)(paContactReader["Contact_ID"]));
                        }
                        paContactReader.Close();

                        // Ends the read transaction, because the per-contact transactions below
                        // cannot start while another is pending on the same connection.
                        trans.Commit();

                        var customerCodesFromDB = new List<CR_CUSTOMER_MASTER_MC>();
                        List<string> customerCodes = FetchCodes(customerCodesFromDB, "Customer_Code");

                        foreach (var paContact in paContacts)
                        {
                            using (var transaction = conn.BeginTransaction())
							{
								try
                                {
                                    // Only the first matching CrContact, phone and address are
                                    // used for each PaContact.
                                    var crContact = crContacts.FirstOrDefault(a => a.PaContactServiceDbId == paContact.ServiceDbId);

                                    // A PaContact with no matching CrContact has a null code here
                                    // and is skipped, so every contact processed below has a
                                    // CrContact whose customer exists.
                                    if (!customerCodes.Contains(crContact?.CustomerCode?.Trim()))
                                    {
                                        Log.Info("Customer " + crContact?.CustomerCode + " does not exists in spectrum. Cr Contact cannot be created. Skipping the record!");
                                        // Leaving the using disposes the uncommitted transaction.
                                        // Nothing has been written for this contact yet, so
                                        // nothing is lost.
                                        continue;
                                    }
                                    var paPhone = paPhones.FirstOrDefault(a => a.PaContactServiceDbId == paContact.ServiceDbId);

                                    if (paPhone != null)
                                    {
                                        var mappedPhone = Mapper.Map<PA_PHONE_MASTER>(paPhone);

                                        // The phone counts as existing when its mapped Phone_ID
                                        // appears among the IDs read earlier.
                                        if (phoneData.Any(a => a.Equals(mappedPhone.Phone_ID)))
                                        {
                                            var command = GenerateUpdateStatement(mappedPhone, "Phone_ID");
                                            command.Connection = conn;
                                            command.Transaction = transaction;
                                            int effectedRows = command.ExecuteNonQuery();

                                            if (effectedRows > 0)
                                            {
                                                recordsUpdatedPaPhones++;
                                                await SetCode<PaPhone>(paPhone.ServiceDbId, mappedPhone.Phone_ID.ToString());
                                            }
                                            else
                                            {
                                                errorUpdateList = errorUpdateList + Environment.NewLine + $"Phone ID {paPhone.Code} failed to update.";
                                                failedToUpdate++;
                                            }
                                        }
                                        else
                                        {
                                            // Phone_ID is left out of the column list, and the
                                            // command ends with SELECT SCOPE_IDENTITY(), so
                                            // ExecuteScalar returns the identity the database just
                                            // generated.
                                            var command = GenerateInsertStatement(mappedPhone, "Phone_ID");
                                            command.Connection = conn;
                                            command.Transaction = transaction;
                                            var PhoneIdObject = command.ExecuteScalar();
                                            if (PhoneIdObject != null)
                                            {
                                                var phoneId = Convert.ToInt32(PhoneIdObject);
                                                recordsinsertedPaPhones++;
                                                await SetCode<PaPhone>(paPhone.ServiceDbId, phoneId.ToString());
                                                // Stored on the PaContact so that mapping it to
                                                // PA_CONTACTS_MASTER below carries the new phone ID.
                                                paContact.PhoneID = phoneId;
                                            }
                                            else
                                            {
                                                failed++;
                                                errorList = errorList + Environment.NewLine + $"Phone ID {paPhone.Code} failed to insert.";
                                            }
                                        }
                                    }

                                    var paAddress = paAddresses.FirstOrDefault(a => a.PaContactServiceDbId == paContact.ServiceDbId);

                                    if (paAddress != null)
                                    {
                                        var mappedAddress = Mapper.Map<PA_ADDRESS_MASTER>(paAddress);

                                        // Addr_ID is compared as trimmed text against the integer
                                        // IDs, so " 42" matches an existing 42.
                                        if (addrData.Any(a => a.ToString() == mappedAddress.Addr_ID?.Trim()))
                                        {
                                            var command = GenerateUpdateStatement(mappedAddress, "Addr_ID");
                                            command.Connection = conn;
                                            command.Transaction = transaction;
                                            int effectedRows = command.ExecuteNonQuery();

                                            if (effectedRows > 0)
                                            {
                                                recordsUpdatedPaAddresses++;
                                                await SetCode<PaAddress>(paAddress.ServiceDbId, mappedAddress.Addr_ID);
                                            }
                                            else
                                            {
                                                failedToUpdate++;
                                                errorUpdateList = errorUpdateList + Environment.NewLine + $"Address ID {mappedAddress.Addr_ID} failed to update.";
                                            }
                                        }
                                        else
                                        {
                                            var command = GenerateInsertStatement(mappedAddress, "Addr_ID");
                                            command.Connection = conn;
                                            command.Transaction = transaction;
                                            var addrIdObject = command.ExecuteScalar();

                                            if (addrIdObject != null)
                                            {
                                                var addrId = Convert.ToInt32(addrIdObject);
                                                recordsinsertedPaAddresses++;
                                                // As with the phone, the new address ID is stored on
                                                // the PaContact before the contact is mapped.
                                                paContact.AddrID = addrId;
                                                await SetCode<PaAddress>(paAddress.ServiceDbId, addrId.ToString());
                                            }
                                            else
                                            {
                                                failed++;
                                                errorList = errorList + Environment.NewLine + $"Address ID {paAddress.Code} failed to insert.";
                                            }
                                        }
                                    }
                                    
                                    // Mapped only now, after the phone and address steps have set
                                    // PhoneID and AddrID.
                                    var mappedPaContact = Mapper.Map<PA_CONTACTS_MASTER>(paContact);
                                    // Starts as the API's own code. It is replaced only when a new
                                    // contact row is inserted, and is the key later posted for the
                                    // CrContact.
                                    string contactID = paContact.Code;
                                    
                                    if (contactsData.Any(a => a.Equals(mappedPaContact.Contact_ID)))
                                    {
                                        var command = GenerateUpdateStatement(mappedPaContact, "Contact_ID");
                                        command.Connection = conn;
                                        command.Transaction = transaction;
                                        int effectedRows = command.ExecuteNonQuery();

                                        if (effectedRows > 0)
                                        {
                                            recordsUpdatedPaContacts++;
                                            await SetCode<PaContact>(paContact.ServiceDbId, mappedPaContact.Contact_ID.ToString());
                                        }
                                        else
                                        {
                                            failedToUpdate++;
                                            errorUpdateList = errorUpdateList + Environment.NewLine +
                                                              $"Pa Contact ID {mappedPaContact.Contact_ID} failed to update.";
                                        }
                                    }
                                    else
                                    {
                                        var command = GenerateInsertStatement(mappedPaContact, "Contact_ID");
                                        command.Connection = conn;
                                        command.Transaction = transaction;
                                        var idObject = command.ExecuteScalar();

                                        if (idObject != null)
                                        {
                                            contactID = idObject.ToString();
                                            recordsinsertedPaContacts++;
                                            if (crContact != null)
                                            {
                                                // Set before the CrContact is mapped below, so the
                                                // new contact ID is in place when the
                                                // customer-contact row is built.
                                                crContact.Code = contactID;
                                            }
                                            
                                            await SetCode<PaContact>(paContact.ServiceDbId, contactID);
                                        }
                                        else
                                        {
                                            failed++;
                                            errorList = errorList + Environment.NewLine + $"PAContact ID {paContact.Code} failed to insert.";
                                        }
                                    }

                                    if (crContact != null)
                                    {
                                        var mappedCrContact = Mapper.Map<CR_CUSTOMER_CONTACTS_MC>(crContact);
                                        // Customer contacts are only ever inserted. A matching
                                        // (Contact_ID, Customer_Code) pair already read means
                                        // nothing is written and no key is posted.
                                        if (!crContactsData.Any(a => a.Item1.Equals(mappedCrContact.Contact_ID) && a.Item2.Equals(mappedCrContact.Customer_Code)))
                                        {
                                            // No identity column is named, so every property is
                                            // inserted. ExecuteNonQuery counts the inserted row,
                                            // and the trailing SELECT adds nothing to that count.
                                            var command = GenerateInsertStatement(mappedCrContact);
                                            command.Connection = conn;
                                            command.Transaction = transaction;
                                            if (command.ExecuteNonQuery() > 0)
                                            {
                                                recordsinsertedCrContacts++;
                                                await SetCode<CrContact>(crContact.ServiceDbId, contactID);
                                            }
                                            else
                                            {
                                                failed++;
                                                errorList = errorList + Environment.NewLine + $"CRContact customer ID {crContact.CustomerCode} failed to insert.";
                                            }
                                        }
                                    }
									// A single commit covers all four writes for this contact. An
									// exception anywhere above skips it, and disposing the
									// transaction rolls back that contact's writes.
									transaction.Commit();
								}
                                catch (Exception ex)
                                {
                                    // Each contact that throws adds exactly one to failed, however
                                    // many of its writes had run.
                                    Log.Error($"Contact ID {paContact.Code} failed to insert. Error: {ex.Message} ", ex);
                                    failed++;
                                    Log.Info(ex.Message);
                                }
                            }
                        }
                    }
                    catch(Exception ex)
					{
                        Log.Info(ex.Message);
						failed++;
                    }
                }
            }

            Log.Info($"Inserted: {recordsinsertedPaPhones} Phones in Spectrum");
            Log.Info($"Updated: {recordsUpdatedPaPhones} Phones in Spectrum");
            Log.Info($"Inserted: {recordsinsertedPaAddresses} Addresses in Spectrum");
            Log.Info($"Updated: {recordsUpdatedPaAddresses} Addresses in Spectrum");
            Log.Info($"Inserted: {recordsinsertedPaContacts} PaContacts in Spectrum");
            Log.Info($"Updated: {recordsUpdatedPaContacts} PaContacts in Spectrum");
            Log.Info($"Inserted: {recordsinsertedCrContacts} CrContacts in Spectrum");
            Log.Info($"Contacts: Failed to insert: {failed}");

            if (failed > 0)
            {
                Log.Error(errorList);
            }
            Log.Info($"Contacts: Failed to update: {failedToUpdate}");

            if (failedToUpdate > 0)
            {
                Log.Error(errorUpdateList);
            }
            return failed == 0;
        }
        #endregion

        /// <summary>
        /// New time cards go through the web service with no read-back, so no transaction is needed
        /// and the API's own Code is posted. Existing ones, found by System_Key, are updated with a
        /// filter on both System_Key and Employee_Code. It returns true when the service rejected
        /// no insert.
        /// </summary>
        private async Task<bool> DownloadPreTimeCards(Guid sessionGuid, IEnumerable<PreTimeCard> preTimeCards)
        {
            var successful = 0;
            var failed = 0;
            string errorUpdateList = string.Empty;
            var errorList = string.Empty;
            var recordsUpdated = 0;
            var failedToUpdate = 0;

            Log.Info("Downloading PreTimeCards.");

            var service = new PreTimeCardService(Config.BaseUrl);

            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                conn.Open();
                foreach (var preTimeCard in preTimeCards)
                {
                    var mappedPreTimeCard = Mapper.Map<PR_PRE_TIME_CARD_MC>(preTimeCard);

                    // Existence is checked on System_Key and company only, even though the update
                    // below also filters on Employee_Code.
                    var doUpdate = GenerateSelectStatement(mappedPreTimeCard, "System_Key", conn);

                    if (doUpdate == 0)
                    {
                        //for record insert
                        try
                        {
                            var response = service.AddPreTimeCard(Config.AuthorizationId, sessionGuid, preTimeCard.CompanyCode, preTimeCard);
                            if (response.IsSuccessful)
                            {
                                successful++;
                                await SetCode<PreTimeCard>(preTimeCard.ServiceDbId, preTimeCard.Code);
                            }
                            else
                            {
                                errorList = errorList + Environment.NewLine + $"PreTimeCard ID {preTimeCard.ServiceDbId} failed to insert. Error: {response}";
                                failed++;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("An error occurred when trying to download a PreTimeCard.", ex);
                        }
                    }
                    else
                    {
                        //for record update
                        using (var trans = conn.BeginTransaction())
                        {
                            try
                            {
                                // Both names become WHERE conditions, for example
                                // LTRIM(System_Key) = LTRIM(@System_Key) AND LTRIM(Employee_Code)
                                // = LTRIM(@Employee_Code), plus the company filter when the type
                                // has Company_Code. Neither key column appears in the SET list.
                                var command = GenerateUpdateStatement(mappedPreTimeCard, "System_Key", "Employee_Code");
                                command.Connection = conn;
                                command.Transaction = trans;
                                // A matching System_Key with a different Employee_Code affects
                                // zero rows, which is counted as a failed update.
                                int effectedRows = command.ExecuteNonQuery();
                                recordsUpdated++;
                                if (effectedRows > 0)
                                {
                                    trans.Commit();
                                    await SetCode<PreTimeCard>(preTimeCard.ServiceDbId, preTimeCard.Code);
                                }
                                else
                                {
                                    failedToUpdate++;
                                    errorUpdateList += Environment.NewLine + $"Pre Time Card for employee {preTimeCard.Employee_Code} with ID: {preTimeCard.ServiceDbId} failed to update.";
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Info(ex.Message);
                                continue;
                            }
                        }
                    }
                }
                Log.Info($"PreTimeCards: Inserted {successful}, Failed: {failed}");
                if (failed > 0)
                {
                    Log.Error(errorList);
                }

                Log.Info($"PreTimeCards: Updated {recordsUpdated}, Failed: {failedToUpdate}");
                if (failedToUpdate > 0)
                {
                    Log.Error(errorUpdateList);
                }

                return failed == 0;
            }
        }

        /// <summary>
        /// Writes the tickets as header-less CSV into memory and then saves the bytes in one call
        /// to the configured folder. An existing file with the same name is overwritten. For
        /// example, plant "7" with timestamp T gives "Plant-7-ScaleTickets-T.csv", and no plant
        /// gives "ScaleTickets-T.csv".
        /// </summary>
        public async Task GenerateScaleTicketCsv(ScaleTicket[] tickets, string timestamp, string plantId = null)
        { 
            var csvConfig = new CsvConfiguration { HasHeaderRecord = false };

            var ms = new MemoryStream();
            // StreamWriter over a stream writes UTF-8 without a byte order mark.
            var sw = new StreamWriter(ms);

            var csv = new CsvWriter(sw, csvConfig);

            // Each ticket is projected through CsvMapper.ToCsvModel, so the columns and their
            // order come from that model.
            csv.WriteRecords(tickets.Select(CsvMapper.ToCsvModel));
            // The flush moves the writer's buffered text into the MemoryStream. Without it,
            // ms.ToArray() below could return an empty or truncated file.
            await sw.FlushAsync();

            var fileName = (String.IsNullOrEmpty(plantId) ? $"ScaleTickets-{timestamp}.csv" : $"Plant-{plantId}-ScaleTickets-{timestamp}.csv");

            // The folder and name are joined with "/", which Windows file APIs also accept as a
            // separator.
            File.WriteAllBytes(Config.DownloadCsvScaleTicketsImport.FilePath + "/" + fileName, ms.ToArray());

            Log.Debug($"Generated Scale Ticket Csv Download for Organization: {OrganizationId}. File Name : {fileName}");
        }
        /// <summary>
        /// The object name becomes a URL segment and must match a download endpoint exposed for
        /// SeltaZa.
        /// </summary>
        public Task<IEnumerable<T>> GetFromObjectProcessor<T>(string objectName)
        {
            // For example, objectName "CustomerDownload" requests
            // api/Organization/{OrganizationId}/Partners/SeltaZa/CustomerDownload. The task is
            // returned directly, so errors surface at the caller's await.
            return _apiCommunicator.GetAsync<IEnumerable<T>>(
                $"api/Organization/{OrganizationId}/Partners/SeltaZa/{objectName}");
        }

        /// <summary>
        /// The entity type sent is typeof(T).Name. SetCode&lt;Customer&gt; sends "Customer", so T
        /// must be the API model type, not the table model. code may be null when a read-back found
        /// no row.
        /// </summary>
        private async Task SetCode<T>(int serviceDbId, string code)
        {
            await _apiCommunicator.PostAsync(
                $"api/Organization/{OrganizationId}/Partners/SeltaZa/SetKey",
                new SeltaZaObjectProcessor.SetKeyParameters
                {
                    Code = code,
                    ServiceDbId = serviceDbId,
                    EntityTypeName = typeof(T).Name
                });
        }

        #region Private Methods

        private SqlCommand GenerateInsertStatement<T>(T objectsToInsert, string identiyColumn = null)
        {
            int count = 0;
            //Fetching the type of the model
            var type = typeof(T);

            //Fetching the List of all the Properties of the Model
            var propertyList = type.GetProperties();

            //IEnumerable for properties which needs to be added
            var insertPropertyList = propertyList.Where (a => a.Name != identiyColumn).Select(e => e.Name);

            //Parameters which will contain the user inputs
            var parameters = new List<SqlParameter>();

            //String for Insert Query
            var sqlCommandToExecute = new StringBuilder("INSERT INTO " + type.Name +
                " (" + string.Join(", ", insertPropertyList) + ") VALUES" + Environment.NewLine);

            //List for holding the Property Names
            var listForPropertyNames = new List<string>();

            foreach (var property in propertyList)
            {
                //Appending variables to the the Parameter List of Insert Query
                var parameterName = "@" + count++;
                // Every value is passed as text and left for SQL Server to convert to the column
                // type.
                var value = property.GetValue(objectsToInsert)?.ToString();
                
                //There are some null string and update with empty string against null string.
                if (string.IsNullOrWhiteSpace(value) && property.PropertyType == typeof(string))
                {
                    // Null or whitespace-only strings are sent as empty strings. Values of other
                    // types are left as they are.
                    value = string.Empty;
                }

                if (property.Name != identiyColumn)
                {
                    //Adding Parameters
                    parameters.Add(new SqlParameter(parameterName, value));
                    listForPropertyNames.Add(parameterName);
                }
            }

            //Appending variables to the the final Query
            sqlCommandToExecute.Append("(");
            sqlCommandToExecute.Append(string.Join(", ", listForPropertyNames));
            sqlCommandToExecute.Append(")");
            sqlCommandToExecute.Append(" SELECT SCOPE_IDENTITY()");

            //Final Insert Query
            var sqlCommand = new SqlCommand(sqlCommandToExecute.ToString());
            sqlCommand.Parameters.AddRange(parameters.ToArray());
            return sqlCommand;
        }

        private SqlCommand GenerateUpdateStatement<T>(T objectToUpdate, params string[] identityColumn)
        {
            string idParameterName = string.Empty;
            string compantCodeColumn = "Company_Code";
            int count = 0;

            //Fetching the type of the model
            var type = typeof(T);

            //Fetching the List of all the Properties of the Model
            var propertyList = type.GetProperties();

            //IEnumerable for properties which needs to be updated
            var updatePropertyList = propertyList.Select(e => e.Name);


            bool isIdentityColumn = false;
            //List of where clauses holding parameters for filtering
            var whereClauses = new List<string>();

            //List of update clause holding parameters which user wants to update
            var onlyUpdateClause = new List<string>();

            //List for Parameter Class variables
            var parameters = new List<SqlParameter>();

            //string SqlParameter
            string updateCommand;

            //creation of Parameterized SQL command
            foreach (var item in propertyList)
            {
                //variables for IDs
                var parameterName = "@" + count++;

                //Checking for empty objects
                var instanceValue = item.GetValue(objectToUpdate)?.ToString();

                //There are some null string and update with empty string against null string.
                if (string.IsNullOrWhiteSpace(instanceValue) && item.PropertyType == typeof(string))
                {
                    instanceValue = string.Empty;
                }
                foreach (var identity in identityColumn)
                {
                    if (item.Name == identity)
                    {
                        isIdentityColumn = true;
                        // Key parameters are named after their column, so they cannot clash with
                        // the numbered parameters used in SET.
                        idParameterName = "@" + identity;
                        //Adding Parameters
                        parameters.Add(new SqlParameter(idParameterName, instanceValue));
                        // LTRIM on both sides makes leading spaces irrelevant, and SQL Server's =
                        // comparison already ignores trailing spaces, so " C1" matches "C1".
                        whereClauses.Add("LTRIM(" + identity + ") = LTRIM(" + idParameterName + ")");
                        break;
                    }
                }
                //breaking out of the loop if id is already mapped
                if (isIdentityColumn)
                {
                    // The flag is reset so the next property starts out as an ordinary SET column.
                    isIdentityColumn = false;
                }
                else if (item.Name != compantCodeColumn)
                {
                    parameters.Add(new SqlParameter(parameterName, instanceValue));
                    onlyUpdateClause.Add($"{item.Name}={parameterName}");
                }
            }

            //final Update Query
            updateCommand = "UPDATE " + type.Name +
                " SET " + string.Join(", ", onlyUpdateClause.ToArray()) +
                " WHERE " + string.Join(" AND ", whereClauses.ToArray());

            // Types without a Company_Code property are filtered on their key columns only.
            if (updatePropertyList.Contains(compantCodeColumn))
            {
                updateCommand = updateCommand + " AND " + compantCodeColumn + " = @CompanyCode";
                parameters.Add(new SqlParameter("@CompanyCode", Convert.ToString((object)Config.CompanyCode)));
            }

            var sqlCommand = new SqlCommand(updateCommand);
            sqlCommand.Parameters.AddRange(parameters.ToArray());
            return sqlCommand;
        }

        /// <summary>
        /// Returns how many rows match the object's key value, left-trimmed on both sides, within
        /// the configured company. Callers treat 0 as "insert" and any positive count as "update".
        /// The company filter is always added here, so the table must have a Company_Code column.
        /// </summary>
        private int GenerateSelectStatement<T>(T objectToSelect, string identityColumn, SqlConnection conn, SqlTransaction trans = null)
        {
            string idParameterName = "@" + identityColumn;
            string compantCodeColumn = "Company_Code";
            //Fetching the type of the model
            var type = typeof(T);

            //Fetching the List of all the Properties of the Model
            var propertyList = type.GetProperties();

            //List for Parameter Class variables
            var parameters = new List<SqlParameter>();

            //Setting up the parameters for the query.
            foreach (var property in propertyList)
            {
                if (property.Name == identityColumn)
                {
                    var instanceValue = property.GetValue(objectToSelect)?.ToString();

                    //There are some null string and update with empty string against null string.
                    if (string.IsNullOrWhiteSpace(instanceValue) && property.PropertyType == typeof(string))
                    {
                        instanceValue = string.Empty;
                    }

                    parameters.Add(new SqlParameter(idParameterName, instanceValue));
                }
            }
            // Convert.ToString turns a null company code into an empty string, so the parameter
            // always has a value.
            parameters.Add(new SqlParameter("@CompanyCode", Convert.ToString((object)Config.CompanyCode)));

            // NOLOCK lets the count see rows that other transactions have not committed yet.
            var sqlCommand = new SqlCommand("SELECT Count(*) FROM " + type.Name + " WITH (NOLOCK) WHERE LTRIM(" +
                identityColumn + ") = LTRIM(" + idParameterName + ") and " + compantCodeColumn + " = @CompanyCode");
            sqlCommand.Parameters.AddRange(parameters.ToArray());
            sqlCommand.Connection = conn;
            if (trans != null)
            {
                sqlCommand.Transaction = trans;
            }
            // COUNT(*) comes back as an int, so the unboxing cast holds.
            return (int)sqlCommand.ExecuteScalar();
        }

		/// <summary>
		/// Returns an open reader over every row of T's table, only for the configured company when
		/// the type has a Company_Code property. The values in objectToSelect are never read. The
		/// caller owns the reader and must close it before running another command on the
		/// connection.
		/// </summary>
		private SqlDataReader GenerateSelectStatements<T>(IEnumerable<T> objectToSelect, SqlConnection conn, SqlTransaction trans = null)
        {
            string compantCodeColumn = "Company_Code";
            //Fetching the type of the model
            var type = typeof(T);

            //Fetching the List of all the Properties of the Model
            var selectPropertyList = type.GetProperties().Select(e => e.Name);

            //Creating Select Command
            string selectCommand = "SELECT * FROM " + type.Name + " WITH (NOLOCK) ";

            if (selectPropertyList.Contains(compantCodeColumn))
            {
                selectCommand = selectCommand + " WHERE " + compantCodeColumn + " = @CompanyCode";
            }

            var sqlCommand = new SqlCommand(selectCommand);
            sqlCommand.Parameters.Add(new SqlParameter("@CompanyCode", Convert.ToString((object)Config.CompanyCode)));
            sqlCommand.Connection = conn;
            if (trans != null)
            {
                sqlCommand.Transaction = trans;
            }
            return sqlCommand.ExecuteReader();
        }

		/// <summary>
		/// Uses the same key and company filter as GenerateSelectStatement, but returns the key
		/// column's value of the first matching row as stored, or null when there is no match. The
		/// Download methods call it right after a web service insert to learn the stored key.
		/// </summary>
		private string GenerateSelectCodeStatement<T>(T objectToSelect, string identityColumn, SqlConnection conn, SqlTransaction trans = null)
        {
            string idParameterName = "@" + identityColumn;
            string compantCodeColumn = "Company_Code";
            //Fetching the type of the model
            var type = typeof(T);

            //Fetching the List of all the Properties of the Model
            var propertyList = type.GetProperties();

            //List for Parameter Class variables
            var parameters = new List<SqlParameter>();

            //Setting up the parameters for the query.
            foreach (var property in propertyList)
            {
                if (property.Name == identityColumn)
                {
                    var instanceValue = property.GetValue(objectToSelect)?.ToString();

                    //There are some null string and update with empty string against null string.
                    if (string.IsNullOrWhiteSpace(instanceValue) && property.PropertyType == typeof(string))
                    {
                        instanceValue = string.Empty;
                    }

                    parameters.Add(new SqlParameter(idParameterName, instanceValue));
                }
            }
            parameters.Add(new SqlParameter("@CompanyCode", Convert.ToString((object)Config.CompanyCode)));

            var sqlCommand = new SqlCommand("SELECT " + identityColumn + " FROM " + type.Name + " WITH (NOLOCK) WHERE LTRIM(" +
                identityColumn + ") = LTRIM(" + idParameterName + ") and " + compantCodeColumn + " = @CompanyCode");
            sqlCommand.Parameters.AddRange(parameters.ToArray());
            sqlCommand.Connection = conn;
            if (trans != null)
            {
                sqlCommand.Transaction = trans;
            }
            // The null-conditional covers the no-row case, where ExecuteScalar returns null.
            return sqlCommand.ExecuteScalar()?.ToString();
        }

        #endregion
    }
}
