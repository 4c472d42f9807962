/*
 * Copies records fetched from the partner API into a SQL Server accounting database and reports
 * each outcome back through a key store. RunAsync drives the work in a fixed order: master data
 * types go through the generic DownloadToDatabaseAsync, then each transaction type runs in its own
 * guarded block when its config options enable it. Each download method pulls objects with
 * GetFromObjectProcessor, filters them, usually maps them with AutoMapper or by hand, and writes
 * them with DatabaseGateway or a transaction script on a connection from GetOpenConnection.
 * Results go out through SetSdbResponse or SetSdbResponseBatch, and both of them end in the shared
 * KeyManager. Several methods first ask KeyManager.FindKey for a key from an earlier write and,
 * when one exists, resend it instead of writing the object again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models;
using PriviNia.Partners.Sage100Contractor.Download;
using PriviNia.Partners.Sage100Contractor.Keys;
using PriviNia.Partners.Sage100Contractor.Models;
using Newtonsoft.Json;
using AutoMapper;
using ApInvoice = PriviNia.Partners.Sage100Contractor.Models.ApInvoice;
using LedgerTransaction = PriviNia.Partners.Sage100Contractor.Models.LedgerTransaction;

namespace PriviNia.Partners.Sage100Contractor
{
    /// <summary>
    /// Registers the connector with the service runner under the same display name as ServiceName,
    /// bound to Sage100ContractorDownloadConfig, whose options are read through Config.
    /// </summary>
    [ServiceRunner("Sage100Contractor Downloader - Connector Service", typeof(Sage100ContractorDownloadConfig))]
    public class Sage100ContractorDownloaderConnector : ServiceRunner<Sage100ContractorDownloadConfig>
    {
        /// <summary>
        /// AutoMapper instance from Sage100ContractorMapper.GetMapper(), set once in the
        /// constructor and used to turn API models into the database models that the gateway and
        /// the transaction scripts write.
        /// </summary>
        private IMapper Mapper { get; }



        /// <summary>
        /// Optional injected logger; it stays null until the setter is used, and until then Logger
        /// falls back to the base class log.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// SageError, SageDebug and the daily payroll batch error go through this property, while
        /// key resends, SetSdbResponse tracing and attachment errors write to base.Log directly, so
        /// an assigned logger does not receive those.
        /// </summary>
        public ILogger Logger
        {
            get { return _logger ?? base.Log; }
            set { _logger = value; }
        }

        /// <summary>
        /// Same text as the name given in the ServiceRunner attribute on the class.
        /// </summary>
        public const string ServiceName = "Sage100Contractor Downloader - Connector Service";

        private  const string Sage100SdbName = "Sage100ContractorSdb";

        /// <summary>
        /// MEF importing constructor: the container supplies the configuration, the API
        /// communicator and the job id.
        /// </summary>
        [ImportingConstructor]
        public Sage100ContractorDownloaderConnector(ServiceConfigurationBase serviceConfiguration, IPriviNiaApiCommunicator apiCommunicator, Guid jobId)
            : base(serviceConfiguration, jobId)
        {
            ApiCommunicator = apiCommunicator;
            // Root for the local key store: the SqliteDbLocation environment variable when it is
            // set, otherwise the user's local application data folder.
            var appDataLocation = Environment.GetEnvironmentVariable("SqliteDbLocation") ??
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Keys live in a fixed subfolder below that root, so runs with the same user and
            // environment resolve to the same key directory.
            var keyDirectory = Path.Combine(appDataLocation, @"Velrilin\Download\Keys");
            Mapper = Sage100ContractorMapper.GetMapper();
            // LocalKeyMananger works on the directory above; the same instance fills both of the
            // last two KeyManager arguments.
            var sqliteKeyManager = new LocalKeyMananger(keyDirectory);
            // KeyManager combines an HttpKeyWriter, built on the API communicator and the
            // organization context, with the local store; FindKey, WriteKey and WriteKeys below
            // all go through it.
            KeyManager = new KeyManager(base.Log, new HttpKeyWriter(apiCommunicator, base.OrganizationContext), sqliteKeyManager, sqliteKeyManager);
        }

        /// <summary>
        /// Settable, so a different communicator can replace the one given to the constructor;
        /// GetFromObjectProcessor and the attachment file fetches use it.
        /// </summary>
        public IPriviNiaApiCommunicator ApiCommunicator { get; set; }

        /// <summary>
        /// Created once in the constructor and shared by the download methods for key lookups and
        /// result writes.
        /// </summary>
        public KeyManager KeyManager { get; }

        /// <summary>
        /// Result for one object in a batched write: the object, a status element, an error element
        /// and the new Id. As DownloadDailyPayroll fills it, one of the two elements is null;
        /// SetSdbResponseBatch hands a sequence of these to KeyManager.WriteKeys.
        /// </summary>
        public class SdbResponseBatchItem<T> where T : Sage100ContractorBase
        {
            public T Sage100Object { get; set; }
            public XElement StatusMessage { get; set; }
            public XElement ErrorMessage { get; set; }
            public string NewId { get; set; }
        }

        /// <summary>
        /// Runs the downloads in a fixed order. The seven master data calls are not wrapped, and
        /// DownloadToDatabaseAsync rethrows failures in fetching or connecting, so such a failure
        /// ends the run before any transaction type starts. Failures of single objects are caught
        /// inside those calls and do not stop the run.
        /// </summary>
        public override async Task RunAsync()
        {
            SageDebug("Starting Sage100ContractorDownloaderConnector");

            // Each master data call names the API model and the database model, the options that
            // enable it, an optional insert parameter hook, and the columns sent in an update for
            // records that already have an Id; fields not listed there are left out of updates.
            await DownloadToDatabaseAsync<Models.Employee, PriviNia.Partners.Sage100Contractor.Database.DatabaseModels.Employee>(
                Config.EmployeeDownload, null, 
                client => new
                {
                    client.FirstName, client.LastName, client.MiddleName, client.Addr1,
                    client.Addr2, client.City, client.State, client.PostalCode, client.Phone, client.Mobile, client.Email,
                    client.BirthDate, client.HiredDate, client.InactiveDate, client.Salary, client.Gender, client.Memo
                }, true);

            // For clients the hook sets the PartBillingBasis insert parameter to 3;
            // DownloadToDatabaseAsync passes the hook only to InsertWithNextId, so updates of
            // existing clients do not touch it.
            await DownloadToDatabaseAsync<Models.Client, PriviNia.Partners.Sage100Contractor.Database.DatabaseModels.Client>(
                Config.ClientDownload, prms => prms["PartBillingBasis"] = 3, 
                client => new
                {
                    client.Name, client.ShortName, client.BillingAddr1, client.BillingAddr2, client.BillingCity, client.BillingState,
                    client.BillingPostalCode, client.ShippingAddr1, client.ShippingAddr2, client.ShippingCity, client.ShippingState,
                    client.ShippingPostalCode, client.DueTerm, client.Memo
                } , false);

            await DownloadToDatabaseAsync<Models.Division, Database.DatabaseModels.Division>(Config.CostCodeDownload, null, costCode => new 
                { costCode.Desc }, true);
            
            await DownloadToDatabaseAsync<Models.CostCode, Database.DatabaseModels.CostCode>(Config.CostCodeDownload, null, costCode => new
                { costCode.Desc, costCode.Memo }, true);

            await DownloadToDatabaseAsync<Models.Equipment, Database.DatabaseModels.Equipment>(Config.EquipmentDownload, null, equipment => new
            { 
                equipment.Name, equipment.SerialNumber, equipment.PurchasedDate, equipment.LicenseNumber, equipment.Desc,
                equipment.Memo
            }, true);

            await DownloadToDatabaseAsync<Models.Job, Database.DatabaseModels.Job>(Config.JobDownload, null, job => new
            {
                job.Name, job.ShortName, job.ClientRef, job.Addr1, job.Addr2, job.City, job.State, job.PostalCode, job.DiscountRate,
                job.DiscountTerms, job.StartDate, job.EndDate, job.EstSalesPriceAmount, job.SquareFeet, job.ContractAmount, job.Memo
            }, false);
            
            await DownloadToDatabaseAsync<Models.Vendor, Database.DatabaseModels.Vendor>(Config.VendorDownload, null, 
                vendor => new
                {
                    vendor.Name, vendor.ShortName, vendor.Addr1, vendor.Addr2, vendor.City, vendor.State, vendor.PostalCode, vendor.DiscountRate,
                    vendor.DiscountTerms, vendor.DueTerms, vendor.Memo
                }, false);

            // From here each transaction type sits in its own try block: a failure is logged
            // through SageError and the next type still runs. A type runs only when its options
            // object exists and has Download set to true.
            try
            {
                if (Config.DailyPayrollDownload?.Download == true)
                    await DownloadDailyPayroll();
            }
            catch (Exception e)
            {
                SageError($"Error executing the Daily Payroll downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                if (Config.ARInvoiceDownload?.Download == true)
                    await DownloadArInvoicesAsync();
            }
            catch (Exception e)
            {
                SageError($"Error executing the ArInvoice downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }
            
            try
            {
                if (Config.ApInvoicesDownloadOptions?.Download == true)
                    await DownloadApInvoicesAsync();
            }
            catch (Exception e)
            {
                SageError($"Error executing the ApInvoice downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                if (Config.ARPaymentDownload?.Download == true)
                    await DownloadArPaymentsAsync();
            }
            catch (Exception e)
            {
                SageError($"Error executing the ArPayment downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                if (Config.ApPaymentDownload?.Download == true)
                    await DownloadApPaymentsAsync();
            }
            catch (Exception e)
            {
                SageError($"Error executing the ApPayment downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                if (Config.LedgerTransactionDownload?.Download == true)
                await DownloadLedgerTransactionsAsync();
            }
            catch (Exception e)
            {
                SageError($"Error executing the LedgerTransaction downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                if(Config.SubcontractDownload?.Download == true)
                    await DownloadSubcontractsAsync();
            }
            catch (Exception e)
            {
                SageError($"Error executing the Subcontract downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                if (Config.PurchaseOrderDownload?.Download == true)
                    await DownloadPurchaseOrders();
            }
            catch (Exception e)
            {
                SageError($"Error executing the Purchase Order downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }
            
            try
            {
                if (Config.ChangeOrderDownload?.Download == true) 
                    await DownloadChangeOrders();
            }
            catch (Exception e)
            {
                SageError($"Error executing the Purchase Order downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }

            try
            {
                // Attachments run last; CreateDbAttachment requires the referenced AP or AR
                // invoice to carry an Id that parses as a number.
                if (Config.DownloadAttachments?.Download == true)
                    await DownloadAttachments();
            }
            catch (Exception e)
            {
                SageError($"Error executing the Attachment downloader");
                SageError(e.Message ?? "");
                SageError($"{e}");
            }



            SageDebug("Finished Sage100ContractorDownloaderConnector");
        }

        /// <summary>
        /// Inserts daily payroll lines that have no Id and are marked for download. Lines are
        /// grouped by WorkDate and each group is written in batches, one database transaction per
        /// batch, with the results of a batch sent together through SetSdbResponseBatch. Unlike the
        /// other downloads, the database model is filled by hand here instead of through the
        /// mapper.
        /// </summary>
        private async Task DownloadDailyPayroll()
        {
            SageDebug($"{typeof(DailyPayroll).Name} - Getting {typeof(DailyPayroll).Name} object(s) from ObjectProcessor");
            // Uses IsNullOrWhiteSpace, so an Id made only of spaces also counts as not yet
            // downloaded here, while the other downloads test with IsNullOrEmpty.
            var active = (await GetFromObjectProcessor<DailyPayroll>($"{typeof(DailyPayroll).Name}Download"))
                .Where(obj => string.IsNullOrWhiteSpace(obj.Id) && obj.Download);

            // One connection serves every date group and batch; each batch opens its own
            // transaction on it.
            using (var conn = GetOpenConnection())
            {
                // The group key becomes the PayDate of each line in that group.
                var dailyPayrollDateGroups = active.GroupBy(x => x.WorkDate);

                foreach (var dailyPayrollDateGroup in dailyPayrollDateGroups)
                {
                    // Line numbers restart at 1050 for each work date and rise by 1000 per line
                    // across all batches of that date: the first three lines get 1050, 2050 and
                    // 3050, and the 101st gets 101050.
                    int lineNumber = 1050;
                    // A failure in one batch undoes only that batch; earlier batches of the same
                    // date stay committed, and later ones still run, carrying on from the last
                    // line number reached.
                    foreach (var dpBatch in dailyPayrollDateGroup.Batch(100))
                    {
                        try
                        {
                            // Collects one success item per inserted line so that the keys for the
                            // batch are written in a single call.
                            var batchResponses = new List<SdbResponseBatchItem<DailyPayroll>>();
                            // If anything throws before Commit, disposing the uncommitted
                            // transaction rolls back every insert of this batch.
                            using (var trans = conn.BeginTransaction())
                            {
                                // The gateway is bound to this transaction so its inserts join the
                                // batch.
                                var dbGateway = new DatabaseGateway(conn, trans);

                                foreach (var dp in dpBatch)
                                {
                                    // The same Guid serves as IdNum and, as 32 upper-case hex
                                    // digits without hyphens, as LineId, which is also the Id
                                    // reported back.
                                    var lineId = Guid.NewGuid();
                                    // Optional references are parsed with int.Parse and become
                                    // null when empty, and empty amounts become 0. A non-numeric
                                    // value throws FormatException and fails the whole batch, as
                                    // does an empty PayType, which has no empty-value branch.
                                    var dbDp = new Database.DatabaseModels.DailyPayroll
                                    {
                                        IdNum = lineId,
                                        PayDate = dailyPayrollDateGroup.Key,
                                        LineNumber = lineNumber,
                                        EmployeeNumber = string.IsNullOrEmpty(dp.EmployeeRef) ? null : (int?)int.Parse(dp.EmployeeRef),
                                        Description = string.IsNullOrEmpty(dp.Desc) ? "" : dp.Desc,
                                        WorkOrder = string.IsNullOrEmpty(dp.ServiceOrderRef) ? "" : dp.ServiceOrderRef,
                                        JobNumber = string.IsNullOrEmpty(dp.JobRef) ? null : (int?)int.Parse(dp.JobRef),
                                        EquipmentNumber = string.IsNullOrEmpty(dp.RepairedEquipmentRef) ? null : (int?)int.Parse(dp.RepairedEquipmentRef),
                                        LocaleTax = string.IsNullOrEmpty(dp.LocalPayrollTaxDistrictRef) ? null : (int?)int.Parse(dp.LocalPayrollTaxDistrictRef),
                                        Certified = dp.Certified,
                                        PhaseNumber = string.IsNullOrEmpty(dp.PhaseRef) ? null : (int?)int.Parse(dp.PhaseRef),
                                        CostCode = dp.CostCodeRef,
                                        PayType = int.Parse(dp.PayType),
                                        PayGroup = string.IsNullOrEmpty(dp.PaygroupRef) ? null : (int?)int.Parse(dp.PaygroupRef),
                                        PayRate = string.IsNullOrEmpty(dp.Rate) ? 0.00m : decimal.Parse(dp.Rate),
                                        PayHours = string.IsNullOrEmpty(dp.Duration) ? 0.00m : decimal.Parse(dp.Duration),
                                        PieceRate = string.IsNullOrEmpty(dp.PieceRate) ? 0.00m : decimal.Parse(dp.PieceRate),
                                        Pieces = string.IsNullOrEmpty(dp.Pieces) ? 0.00m : decimal.Parse(dp.Pieces),
                                        CompCode = string.IsNullOrEmpty(dp.WorkersCompCodeRef) ? null : (int?)int.Parse(dp.WorkersCompCodeRef),
                                        Department = string.IsNullOrEmpty(dp.DepartmentRef) ? null : (int?)int.Parse(dp.DepartmentRef),
                                        OperatedEquipment = string.IsNullOrEmpty(dp.OperatedEquipmentRef) ? null : (int?)int.Parse(dp.OperatedEquipmentRef),
                                        CostUnit = 0, // "Never Edit" "It's an input only field" "Causes many serious problems if not treated as such"
                                        OperatedHours = string.IsNullOrEmpty(dp.OperatedQuantity) ? 0.00m : decimal.Parse(dp.OperatedQuantity),
                                        StandbyHours = string.IsNullOrEmpty(dp.CostStandby) ? 0.00m : decimal.Parse(dp.CostStandby),
                                        IdleHours = string.IsNullOrEmpty(dp.CostIdle) ? 0.00m : decimal.Parse(dp.CostIdle),
                                        RentalUnit = string.IsNullOrEmpty(dp.RentalUnit) ? 0 : int.Parse(dp.RentalUnit),
                                        OperatedRental = string.IsNullOrEmpty(dp.RentalOperated) ? 0.00m : decimal.Parse(dp.RentalOperated),
                                        StandbyRental = string.IsNullOrEmpty(dp.RentalStandby) ? 0.00m : decimal.Parse(dp.RentalStandby),
                                        IdleRental = string.IsNullOrEmpty(dp.RentalIdle) ? 0.00m : decimal.Parse(dp.RentalIdle),
                                        UserDefined = string.IsNullOrEmpty(dp.UserDefined1) ? "" : dp.UserDefined1,
                                        Notes = string.IsNullOrEmpty(dp.Memo) ? "" : dp.Memo,
                                        Absence =  string.IsNullOrEmpty(dp.EmployeeAbsenseRef) ? null : (int?)int.Parse(dp.EmployeeAbsenseRef),
                                        LineId = lineId.ToString("N").ToUpper()
                                    };
                                    lineNumber += 1000;

                                    dbGateway.Insert<Database.DatabaseModels.DailyPayroll>(dbDp);

                                    batchResponses.Add(new SdbResponseBatchItem<DailyPayroll>()
                                    {
                                        Sage100Object = dp,
                                        NewId = dbDp.LineId,
                                        ErrorMessage = null,
                                        StatusMessage =  new XElement("Message", "Successfully inserted into Sage")
                                    });
                                }


                                // The keys for the batch are written before Commit.
                                await SetSdbResponseBatch<DailyPayroll>(batchResponses);
                                trans.Commit();
                            }
                        }
                        catch (Exception exce)
                        {
                            SageError($"Error downloading Daily Payrolls");
                            SageError(exce.Message ?? "");
                            SageError($"{exce}");
                            // Lists the ServiceDbId of each line in the failed batch; this goes
                            // through Logger whatever VerboseLogging is set to.
                            Logger.Error($"Error Occured Downloading Daily Payroll Batch. Service Database Ids: {string.Join(", ", dpBatch.Select(x => x.ServiceDbId))}");


                            // Every line of the failed batch, including lines inserted before the
                            // error, is reported with the exception text and no Id, matching the
                            // rollback of the whole batch.
                            await SetSdbResponseBatch<DailyPayroll>(dpBatch.Select(x =>
                            {
                                return new
                                                                        SdbResponseBatchItem<DailyPayroll>()
                                {
                                    Sage100Object = x,
                                    StatusMessage = null,
                                    ErrorMessage = new XElement("Exception", exce.ToString()),
                                    NewId = null
                                };
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts AR invoices that have no Id and are marked for download, one invoice at a time
        /// through ArInvoiceTransactionScript on a shared connection. A failure in one invoice is
        /// reported on that invoice and the loop moves on to the next.
        /// </summary>
        private async Task DownloadArInvoicesAsync()
        {
            SageDebug($"{typeof(ArInvoice).Name} - Getting {typeof(ArInvoice).Name} object(s) from ObjectProcessor");
            var active = (await GetFromObjectProcessor<ArInvoice>($"{typeof(ArInvoice).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download);

            using (var conn = GetOpenConnection())
            {
                foreach (var sdbArInvoice in active)
                {
                    // Line IDs are numbered 1..n in Id order only when no line has a LineID
                    // yet. A mix of set and empty LineIDs is left as it is, and the Single
                    // lookup below then needs each returned LineId to match exactly one line.
                    if (sdbArInvoice.ArInvoiceLines.All(l => string.IsNullOrEmpty(l.LineID)))
                    {
                        var lineItemIndex = 1;
                        foreach (var item in sdbArInvoice.ArInvoiceLines.OrderBy(l => l.Id))
                        {
                            item.LineID = lineItemIndex.ToString();
                            lineItemIndex++;
                        }
                    }

                    try
                    {
                        // When the mapped model carries no JobId, the job's ObjectRef is tried as
                        // a number; a null Job throws here and lands in the catch below like any
                        // other error.
                        var dbArInvoice = Mapper.Map<PriviNia.Partners.Sage100Contractor.Database.DatabaseModels.ArInvoice>(sdbArInvoice);
                        if (!dbArInvoice.JobId.HasValue)
                        {
                            if (int.TryParse(sdbArInvoice.Job.ObjectRef, out var jobId))
                            {
                                dbArInvoice.JobId = jobId;
                            }
                            else
                            {
                                throw new InvalidOperationException($"JobId could not be determined for ApInvoice {sdbArInvoice.InvoiceNumber}.");
                            }
                        }
                        // The script receives the connection and the company name but no
                        // transaction from here; a failed insert can come back as resp.Success
                        // false with resp.Exception.
                        var ts = new ArInvoiceTransactionScript(conn, Config.CompanyName);
                        var resp = ts.InsertObject(dbArInvoice);
                        if (resp.Success)
                        {
                            await SetSdbResponse(sdbArInvoice, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbArInvoice.ServiceDbId}"), null, resp.NewId.ToString());

                            // Each line response is matched to its API line by comparing LineID
                            // with the returned LineId as text, and that line gets its own new Id.
                            foreach (var line in resp.LineResponses)
                            {
                                var sdbLine = sdbArInvoice.ArInvoiceLines.Single(l => l.LineID == line.LineId.ToString());
                                await SetSdbResponse(sdbLine, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbArInvoice.ServiceDbId}"), null, line.NewId);
                            }
                        }
                        else
                        {
                            // A failed insert sends the script's exception element as the error,
                            // with no Id.
                            await SetSdbResponse(sdbArInvoice, null, resp.Exception, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        SageError($"Error downloading ApInvoice {sdbArInvoice.Id}");
                        SageError(exception.Message ?? "");
                        SageError($"{exception}");
                        // Reports the full exception text on the invoice itself; its line items
                        // get no response in this path.
                        await SetSdbResponse(sdbArInvoice, null, new XElement("Exception", exception.ToString()), null);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the AR invoices, for AP invoices: lines are numbered if needed, VendorId is
        /// resolved, and ApInvoiceTransactionScript inserts the invoice and returns new ids per
        /// line.
        /// </summary>
        private async Task DownloadApInvoicesAsync()
        {
            SageDebug($"{typeof(ApInvoice).Name} - Getting {typeof(ApInvoice).Name} object(s) from ObjectProcessor");
            var active = (await GetFromObjectProcessor<ApInvoice>($"{typeof(ApInvoice).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download);

            using (var conn = GetOpenConnection())
            {
                foreach (var sdbApInvoice in active)
                {
                    // Lines are numbered 1..n in Id order only when none has a positive LineNum, a
                    // null LineNum counting as 0. Example: three lines with null LineNum get 1, 2
                    // and 3 by ascending Id.
                    if (!sdbApInvoice.ApInvoiceLineItems.Any(l => (l.LineNum ?? 0) > 0))
                    {
                        var lineItemIndex = 0;
                        foreach (var item in sdbApInvoice.ApInvoiceLineItems.OrderBy(l => l.Id))
                        {
                            item.LineNum = ++lineItemIndex;
                        }
                    }

                    var dbApInvoice = Mapper.Map<Database.DatabaseModels.ApInvoice>(sdbApInvoice);
                    // When the mapper gives no VendorId, Vendor.ObjectRef is tried as a number; a
                    // null Vendor or a non-numeric ref ends in InvalidOperationException.
                    if (!dbApInvoice.VendorId.HasValue)
                    {
                        if (int.TryParse(sdbApInvoice.Vendor?.ObjectRef, out var vendorId))
                        {
                            dbApInvoice.VendorId = vendorId;
                        }
                        else
                        {
                            throw new InvalidOperationException($"VendorId could not be determined for ApInvoice {sdbApInvoice.InvoiceNumber}.");
                        }
                    }

                    try
                    {
                        var ts = new ApInvoiceTransactionScript(conn, Config.CompanyName);

                        var resp = ts.InsertObject(dbApInvoice);
                        if (resp.Success)
                        {
                            await SetSdbResponse(sdbApInvoice, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbApInvoice.ServiceDbId}"), null, resp.NewId.ToString());
                            foreach (var line in resp.LineResponses)
                            {
                                // Lines are matched on LineNum equal to the returned LineId;
                                // Single throws when there is not exactly one match, and the catch
                                // then reports the exception on the invoice.
                                var sdbLine = sdbApInvoice.ApInvoiceLineItems.Single(l => l.LineNum == line.LineId);
                                await SetSdbResponse(sdbLine, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbApInvoice.ServiceDbId}"), null, line.NewId);
                            }
                        }
                        else
                        {
                            // A failed insert passes the script's exception element straight
                            // through as the error.
                            await SetSdbResponse(sdbApInvoice, null, resp.Exception, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        SageError($"Error downloading ApInvoice {sdbApInvoice.Id}");
                        SageError(exception.Message ?? "");
                        SageError($"{exception}");
                        await SetSdbResponse(sdbApInvoice, null, new XElement("Exception", exception.ToString()), null);
                    }
                }
            }
        }

        /// <summary>
        /// Posts AP payments one header at a time. All lines of a header share one transaction:
        /// they commit together or, when any line fails, are rolled back together, and the header,
        /// the failed line and the skipped lines each get a response saying so.
        /// </summary>
        private async Task DownloadApPaymentsAsync()
        {
            SageDebug($"{typeof(ApPayment).Name} - Getting {typeof(ApPayment).Name} object(s) from ObjectProcessor");
            var activePaymentHeaders = await GetFromObjectProcessor<ApPaymentHeader>($"{typeof(ApPaymentHeader).Name}Download");
            // ToList gives a fixed list, so IndexOf below returns stable positions.
            var pmtHeaders = activePaymentHeaders
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download).ToList();
            using (var conn = GetOpenConnection())
            {
                foreach (var pmtHeader in pmtHeaders)
                {
                    //This is the index of the top level payment header containing the line items
                    //used to find the payment header out if we need to later if the post fails
                    //and we need to edit the payment header in sdb
                    var headerIndex = pmtHeaders.IndexOf(pmtHeader);

                    // Index of the line being processed; it stays -1 for a header without lines,
                    // and after a failure it names the line that failed.
                    var paymentIndex = -1;
                    // Value returned by the script for the most recently posted line; it becomes
                    // the Id reported for every non-resent line and for the header.
                    int? transRecNum = null;
                    // Lines whose stored key was resent instead of posted; they are left out of
                    // the success and skip messages.
                    var resentLines = new List<ApPayment>();
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            //Loop through the line items.
                            foreach (var payment in pmtHeader.LineItems)
                            {
                                // IndexOf compares by equality and returns the first match; ToList
                                // copies the line collection on each lookup.
                                paymentIndex = pmtHeader.LineItems.ToList().IndexOf(payment); //Set the index for later just in case the post fails
                                ApPayment sage100Model = pmtHeaders.ElementAt(headerIndex).LineItems.ToList().ElementAt(paymentIndex);

                                try
                                {
                                    // A non-blank key from KeyManager means a result for this line
                                    // is already stored; it is sent back as the line's Id and the
                                    // line is not posted again.
                                    var key = await KeyManager.FindKey(sage100Model);
                                    if (!string.IsNullOrWhiteSpace(key))
                                    {
                                        base.Log.Info($"Key failed to write back to SDB for some reason - attempting to write key back now.");
                                        await SetSdbResponse<ApPayment>(sage100Model, null, null, key);
                                        resentLines.Add(payment);
                                        continue;
                                    }

                                    var dbApPayment = Mapper.Map<Database.DatabaseModels.ApPayment>(payment);
                                    // The script joins the header's transaction, so its work is
                                    // undone along with the other lines if a later line fails.
                                    var script = new ApPaymentTransactionScript(conn, trans);
                                    transRecNum = script.RunScript(dbApPayment);
                                }
                                catch (Exception exce)
                                {
                                    SageError($"Error downloading ApPayment {payment.Id}");
                                    SageError(exce.Message ?? "");
                                    SageError($"{exce}");
                                    // The failed line gets a general error message; the exception
                                    // details go only to the log.
                                    await SetSdbResponse(payment, null, new XElement("Error", $"An error ocurred while trying to post this payment. See the logs for details."), null);
                                    // Rolled back before rethrowing, so the outer catch only
                                    // writes responses; the using block then disposes the already
                                    // rolled-back transaction.
                                    trans.Rollback();

                                    throw;
                                }
                            }
                            // Success messages go out before Commit and carry transRecNum from the
                            // last posted line. If every line was resent, transRecNum is still
                            // null and the header is reported as posted with no Id.
                            foreach (var item in pmtHeader.LineItems.Where(l => !resentLines.Contains(l)))
                                await SetSdbResponse(item, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {item.ServiceDbId}"), null, transRecNum?.ToString());

                            // The message turns plural when the header has more than one line.
                            await SetSdbResponse<ApPaymentHeader>(pmtHeader, new XElement("Message", $"Invoice payment{(pmtHeader.LineItems.Count > 1 ? "s" : "")} posted successfully."), null, transRecNum?.ToString());
                            trans.Commit();
                        }
                        catch (Exception exce)
                        {
                            // Each line other than the failed one and the resent ones is marked
                            // Skipped with no Id, including lines posted before the failure, since
                            // the rollback undid them.
                            foreach (var item in pmtHeader.LineItems)
                            {
                                if (pmtHeader.LineItems.ToList().IndexOf(item) != paymentIndex && !resentLines.Contains(item))
                                {
                                    await SetSdbResponse(item, new XElement("Skipped", $"Skipped due to an error in another line item."), null, null);
                                }
                            }
                            // The header error names the index of the failed line.
                            await SetSdbResponse(pmtHeader, null, new XElement("Error", $"ApPayment at index {paymentIndex} failed. The payment transaction has been rolled back."), null);
                        }
                    }
                    transRecNum = null;
                }
            }
        }

        /// <summary>
        /// Posts ledger transactions one at a time, each in its own database transaction, resending
        /// a stored key instead of posting again. Any error is logged and rethrown, which ends this
        /// method, skips the remaining ledger transactions in this run and writes no error response
        /// to the failed object; RunAsync catches and logs it.
        /// </summary>
        private async Task DownloadLedgerTransactionsAsync()
        {
            SageDebug($"{typeof(ApPayment).Name} - Getting {typeof(LedgerTransaction).Name} object(s) from ObjectProcessor");
            var active = await GetFromObjectProcessor<LedgerTransaction>($"{typeof(LedgerTransaction).Name}Download");

            var ledgerTransactions = active
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download).ToList();

            using (var conn = GetOpenConnection())
            {
                foreach (var ledgerTransaction in ledgerTransactions)
                {

                    try
                    {

                        var index = ledgerTransactions.IndexOf(ledgerTransaction);
                        LedgerTransaction sage100Model = ledgerTransactions.ElementAt(index);
                        var key = await KeyManager.FindKey(sage100Model);

                        if (!string.IsNullOrWhiteSpace(key))
                        {
                            base.Log.Info($"Key failed to write back to SDB for some reason - attempting to write key back now.");
                            await SetSdbResponse<LedgerTransaction>(sage100Model, null, null, key);
                            continue;
                        }
                        // Begun only after the key check, so a resent key opens no transaction.
                        using (var trans = conn.BeginTransaction())
                        {
                            var sqlScript = new LedgerTransactionScript(conn, trans);
                            // The API model goes to the script without mapping; the script's
                            // result is reported as the new Id.
                            var resultString = await sqlScript.RunScriptAsync(ledgerTransaction);

                            // Committed before the response is sent; if reporting then fails,
                            // SetSdbResponse logs it and the commit stands.
                            trans.Commit();

                            await SetSdbResponse(ledgerTransaction, new XElement("Message", $"Successfully mapped LedgerTransaction with ServiceDbId: {ledgerTransaction.ServiceDbId}"), null, resultString.ToString());
                        }
                    }
                    catch (Exception exce)
                    {
                        SageError($"Error downloading ApPayment {ledgerTransaction.Id}");
                        SageError(exce.Message ?? "");
                        SageError($"{exce}");
                        // The rethrow stops the loop; an uncommitted transaction is rolled back
                        // when its using block disposes it.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Posts AR payments per header with the same all-or-nothing pattern as
        /// DownloadApPaymentsAsync; in addition, each payment needs an account to receive into,
        /// taken from the payment or from the configured default.
        /// </summary>
        private async Task DownloadArPaymentsAsync()
        {
            SageDebug($"{typeof(ArPayment).Name} - Getting {typeof(ArPayment).Name} object(s) from ObjectProcessor");
            var activePaymentHeaders = await GetFromObjectProcessor<ArPaymentHeader>($"{typeof(ArPaymentHeader).Name}Download");
            var pmtHeaders = activePaymentHeaders
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download).ToList();

            using (var conn = GetOpenConnection())
            {
                foreach (var pmtHeader in pmtHeaders)
                {
                    //This is the index of the top level payment header containing the line items
                    //used to find the payment header out if we need to later if the post fails
                    //and we need to edit the payment header in sdb
                    var headerIndex = pmtHeaders.IndexOf(pmtHeader);

                    var paymentIndex = -1;
                    int? transRecNum = null;
                    var resentLines = new List<ArPayment>();
                    using (var trans = conn.BeginTransaction())
                    {
                        try
                        {
                            ArPayment sage100Model = null;
                            foreach (var payment in pmtHeader.LineItems)
                            {
                                try
                                {
                                    paymentIndex = pmtHeader.LineItems.ToList().IndexOf(payment);
                                    sage100Model = pmtHeaders.ElementAt(headerIndex).LineItems.ElementAt(paymentIndex);

                                    var key = await KeyManager.FindKey(sage100Model);
                                    if (!string.IsNullOrWhiteSpace(key))
                                    {
                                        base.Log.Info($"Key failed to write back to SDB for some reason - attempting to write key back now.");
                                        await SetSdbResponse<ArPayment>(sage100Model, null, null, key);
                                        resentLines.Add(payment);
                                        continue;
                                    }

                                    var pmt = Mapper.Map<Database.DatabaseModels.ArPayment>(payment);
                                    // Fails the line when neither the payment nor the
                                    // configuration supplies an account.
                                    if (Config.ARPaymentDownload.DefaultBuilderTrendAccount == null && pmt.AccountNumber == null)
                                    {
                                        throw new Exception("Cannot determine default account.");
                                    }

                                    // The payment's own account wins over the default. Example: a
                                    // default of 1010 with an empty payment account posts into
                                    // 1010 and stores 1010 on the payment; a payment account of
                                    // 1020 posts into 1020 whatever the default.
                                    var receiveIntoAccount = Config.ARPaymentDownload.DefaultBuilderTrendAccount ?? 0;
                                    if (pmt.AccountNumber != null)
                                    {
                                        receiveIntoAccount = Convert.ToInt32(pmt.AccountNumber);
                                    }
                                    else
                                    {
                                        pmt.AccountNumber = receiveIntoAccount;
                                    }

                                    // Joins the header transaction; ArInvoiceRecNum from the
                                    // response becomes the Id reported for the lines and the
                                    // header.
                                    var script = new ArPaymentTransactionScript(conn, trans);
                                    var resp = script.RunScript(receiveIntoAccount, pmt);
                                    transRecNum = resp.ArInvoiceRecNum;
                                }
                                catch (Exception exce)
                                {
                                    SageError($"Error downloading ArPayment {payment.Id}");
                                    SageError(exce.Message ?? "");
                                    SageError($"{exce}");
                                    await SetSdbResponse<ArPayment>(payment, null, new XElement("Error", $"An error ocurred while trying to post this payment. See the logs for details."), null);

                                    // Rolled back before rethrowing so the outer catch only
                                    // reports; lines already posted for this header are undone
                                    // too.
                                    trans.Rollback();

                                    throw;
                                }
                            }

                            // Reported before Commit; resent lines are left out because they
                            // already received their stored key.
                            foreach (var item in pmtHeader.LineItems.Where(l => !resentLines.Contains(l)))
                                await SetSdbResponse(item, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sage100Model.ServiceDbId}"), null, transRecNum?.ToString());

                            await SetSdbResponse<ArPaymentHeader>(pmtHeader, new XElement("Message", $"Invoice payment{(pmtHeader.LineItems.Count > 1 ? "s" : "")} posted successfully."), null, transRecNum?.ToString());

                            trans.Commit();

                            sage100Model = null;
                        }
                        catch (Exception exce)
                        {
                            // The failed line already has its error; the others, except resent
                            // ones, get a skip message inside an Error element, unlike the Skipped
                            // element used for AP payments.
                            foreach (var item in pmtHeader.LineItems)
                            {
                                if (pmtHeader.LineItems.ToList().IndexOf(item) != paymentIndex && !resentLines.Contains(item))
                                {
                                    await SetSdbResponse(item, new XElement("Error", $"Skipped due to an error in another line item."), null, null);
                                }
                            }
                            // The header error uses a PostingError element and names the index of
                            // the failed line.
                            await SetSdbResponse<ArPaymentHeader>(pmtHeader, null, new XElement("PostingError", $"ArPayment at index {paymentIndex} failed. The payment transaction has been rolled back."), null);
                        }
                    }
                    transRecNum = null;
                }
            }
        }

        /// <summary>
        /// Inserts subcontracts that have no Id and are marked for download, each through the
        /// static InsertSubcontract on a shared connection, then reports new ids for the
        /// subcontract and its lines.
        /// </summary>
        private async Task DownloadSubcontractsAsync()
        {
            SageDebug($"{typeof(Subcontract).Name} - Getting {typeof(Subcontract).Name} object(s) from ObjectProcessor");
            var active = (await GetFromObjectProcessor<Subcontract>($"{typeof(Subcontract).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download);

            using (var conn = GetOpenConnection())
            {
                foreach (var sdbSubcontract in active)
                {
                    // Lines are numbered 1..n in their current order, not by Id, and only when
                    // none has a positive LineNumber.
                    if (!sdbSubcontract.SubcontractLineItems.Any(s => s.LineNumber > 0))
                    {
                        var lineItemIndex = 0;
                        foreach (var item in sdbSubcontract.SubcontractLineItems)
                        {
                            item.LineNumber = ++lineItemIndex;
                        }
                    }

                    var dbSubcontract = Mapper.Map<Database.DatabaseModels.Subcontract>(sdbSubcontract);
                    
                    try
                    {
                        // No transaction is passed from here; the response carries success, the
                        // new Id, the per-line ids or an exception element.
                        var resp = SubcontractTransactionScript.InsertSubcontract(conn, dbSubcontract);
                        
                        if (resp.Success)
                        {
                            await SetSdbResponse(sdbSubcontract, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbSubcontract.ServiceDbId}"), null, resp.NewId.ToString());
                            foreach (var line in resp.LineResponses)
                            {
                                // Lines are matched by LineNumber; Single throws unless exactly
                                // one line matches, and the catch then reports the exception on
                                // the subcontract.
                                var sdbLine = sdbSubcontract.SubcontractLineItems.Single(l => l.LineNumber == line.LineId);
                                await SetSdbResponse(sdbLine, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbSubcontract.ServiceDbId}"), null, line.NewId);
                            }
                        }
                        else
                        {
                            await SetSdbResponse(sdbSubcontract, null, resp.Exception, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        SageError($"Error downloading ApInvoice {sdbSubcontract.Id}");
                        SageError(exception.Message ?? "");
                        SageError($"{exception}");
                        await SetSdbResponse(sdbSubcontract, null, new XElement("Exception", exception.ToString()), null);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as DownloadSubcontractsAsync for purchase orders, using
        /// PurchaseOrderTransactionScript.InsertPurchaseOrder.
        /// </summary>
        private async Task DownloadPurchaseOrders()
        {
            SageDebug($"{typeof(PurchaseOrder).Name} - Getting {typeof(PurchaseOrder).Name} object(s) from ObjectProcessor");
            var active = (await GetFromObjectProcessor<PurchaseOrder>($"{typeof(PurchaseOrder).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download);

            using (var conn = GetOpenConnection())
            {
                foreach (var sdbPurchaseOrder in active)
                {
                    // Same numbering rule as subcontracts: list order, and only when no line has a
                    // positive LineNumber.
                    if (!sdbPurchaseOrder.PurchaseOrderLineItems.Any(s => s.LineNumber > 0))
                    {
                        var lineItemIndex = 0;
                        foreach (var item in sdbPurchaseOrder.PurchaseOrderLineItems)
                        {
                            item.LineNumber = ++lineItemIndex;
                        }
                    }

                    var dbSubcontract = Mapper.Map<Database.DatabaseModels.PurchaseOrder>(sdbPurchaseOrder);

                    try
                    {
                        var resp = PurchaseOrderTransactionScript.InsertPurchaseOrder(conn, dbSubcontract);

                        if (resp.Success)
                        {
                            await SetSdbResponse(sdbPurchaseOrder, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbPurchaseOrder.ServiceDbId}"), null, resp.NewId.ToString());
                            foreach (var line in resp.LineResponses)
                            {
                                var sdbLine = sdbPurchaseOrder.PurchaseOrderLineItems.Single(l => l.LineNumber == line.LineId);
                                await SetSdbResponse(sdbLine, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbPurchaseOrder.ServiceDbId}"), null, line.NewId);
                            }
                        }
                        else
                        {
                            await SetSdbResponse(sdbPurchaseOrder, null, resp.Exception, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        SageError($"Error downloading ApInvoice {sdbPurchaseOrder.Id}");
                        SageError(exception.Message ?? "");
                        SageError($"{exception}");
                        await SetSdbResponse(sdbPurchaseOrder, null, new XElement("Exception", exception.ToString()), null);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts change orders that have no Id and are marked for download. Lines are not
        /// renumbered here, and a returned line id may belong to either of two detail lists.
        /// </summary>
        private async Task DownloadChangeOrders()
        {
            SageDebug($"{typeof(ChangeOrder).Name} - Getting {typeof(ChangeOrder).Name} object(s) from ObjectProcessor");
            var active = (await GetFromObjectProcessor<ChangeOrder>($"{typeof(ChangeOrder).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download);

            using (var conn = GetOpenConnection())
            {
                foreach (var sdbChangeOrder in active)
                {
                    try
                    {
                        // Mapping sits inside the try here, so a mapping failure is reported on
                        // the change order.
                        var dbChangeOrder = Mapper.Map<Database.DatabaseModels.ChangeOrder>(sdbChangeOrder);
                        var resp = ChangeOrderTransactionScript.InsertChangeOrder(conn, dbChangeOrder);

                        if (resp.Success)
                        {
                            await SetSdbResponse(sdbChangeOrder, new XElement("Message", $"Successfully mapped invoice with ServiceDbId: {sdbChangeOrder.ServiceDbId}"), null, resp.NewId.ToString());
                            foreach (var line in resp.LineResponses)
                            {
                                // SingleOrDefault lets a returned LineId match nothing in this
                                // list; it still throws if two prime lines share the number.
                                var sdbLine = sdbChangeOrder.PrimeChangeDetails.SingleOrDefault(l => l.LineNumber == line.LineId);
                                if (sdbLine != null)
                                {
                                    await SetSdbResponse(sdbLine, new XElement("Message", $"Successfully mapped change order with ServiceDbId: {sdbChangeOrder.ServiceDbId}"), null, line.NewId);
                                }

                                // The same LineId is also looked up in the budget and subcontract
                                // details, so a number present in both lists reports the same new
                                // Id to both.
                                var budgetLine = sdbChangeOrder.BudgetAndSubChangeDetails.SingleOrDefault(l => l.LineNumber == line.LineId);
                                if (budgetLine != null)
                                {
                                    await SetSdbResponse(budgetLine, new XElement("Message", $"Successfully mapped change order with ServiceDbId: {sdbChangeOrder.ServiceDbId}"), null, line.NewId);
                                }

                            }
                        }
                        else
                        {
                            await SetSdbResponse(sdbChangeOrder, null, resp.Exception, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        SageError($"Error downloading ApInvoice {sdbChangeOrder.Id}");
                        SageError(exception.Message ?? "");
                        SageError($"{exception}");
                        await SetSdbResponse(sdbChangeOrder, null, new XElement("Exception", exception.ToString()), null);
                    }
                }
            }
        }

        /// <summary>
        /// Writes attachment files into the database through AttachmentTransactionScript for
        /// attachments without an Id; the Download flag is not checked here. Errors are logged
        /// only, with no error response, and an empty file gets no response at all.
        /// </summary>
        private async Task DownloadAttachments()
        {
            SageDebug($"{typeof(Attachment).Name} - Getting {typeof(Attachment).Name} object(s) from ObjectProcessor");
            var attachments = (await GetFromObjectProcessor<Attachment>($"{typeof(Attachment).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id));

            using (var conn = GetOpenConnection())
            {
                foreach (var attachment in attachments)
                {
                    // A new script is created for each attachment on the shared connection.
                    var ts = new AttachmentTransactionScript(conn, Config.CompanyName);
                    try
                    {
                        // GetAttachmentFile logs an error itself when the API returns no bytes.
                        var atts = await GetAttachmentFile(attachment);
                        if (atts.Any()) 
                        {
                            // Throws when no parent invoice can be resolved; the catch below logs
                            // it with the ServiceDbId.
                            var att = CreateDbAttachment(attachment, atts);
                            var resp = ts.DownloadAttachment(att);
                            if (resp.Success) 
                            {
                                await SetSdbResponse(attachment, new XElement("Message", $"Successfully mapped attachment with ServiceDbId: {attachment.ServiceDbId}"), null, resp.NewId.ToString());
                            }
                            else
                            {
                                await SetSdbResponse(attachment, null, resp.Exception, null);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        base.Log.Error($"An error occurred while trying to collect related data required to download an attachment with ServiceDbId: {attachment.ServiceDbId}.", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the database attachment from the file bytes and the parent invoice. An AP invoice
        /// is tried first, then an AR invoice; the second number passed to DbAttachment is the
        /// vendor Id for an AP parent and the job Id for an AR parent.
        /// </summary>
        public DbAttachment CreateDbAttachment(Attachment attachment, byte[] bytes) 
        {
            // Stays 0 unless parsed below, and 0 is treated as missing.
            var vendorid = 0;
            Type parentType = null;
            // int.TryParse sets its out value to 0 on failure, so an unparsable AP Id leaves
            // parentRecNum 0 and the AR branch gets its turn. Example: ApInvoice.Id "42" with
            // Vendor.Id "7" gives parent 42 and vendorid 7.
            if (int.TryParse(attachment.ApInvoice?.Id, out var parentRecNum))
            {
                int.TryParse(attachment.ApInvoice.Vendor?.Id, out vendorid);
                parentType = typeof(PriviNia.Partners.Sage100Contractor.Database.DatabaseModels.ApInvoice);
            }
            else if (int.TryParse(attachment.ArInvoice?.Id, out parentRecNum))
            {
                // Job is read without a null check, so an AR parent with no Job throws
                // NullReferenceException here.
                int.TryParse(attachment.ArInvoice.Job.Id, out vendorid);
                parentType = typeof(PriviNia.Partners.Sage100Contractor.Database.DatabaseModels.ArInvoice);
            }

            // Neither parent parsed, or the parent has no numeric vendor or job Id: the exception
            // text includes the attachment serialized as JSON.
            if (parentRecNum == 0 || vendorid == 0)
            {
                var messageBuilder = new System.Text.StringBuilder();
                messageBuilder.AppendLine("Either a downloaded ApInvoice with a valid Vendor referene, or a downloaded ArInvoice with a valid Job are required to process attachments.");
                var serializesdAttachment = JsonConvert.SerializeObject(attachment);
                messageBuilder.AppendLine(serializesdAttachment);
                throw new Exception(messageBuilder.ToString());
            }

            // The ancillary data depends only on the parent model type.
            var ancillaryData = AttachmentTransactionScript.GetAncillaryData(parentType);

            return new DbAttachment(attachment.FilenName, bytes, parentRecNum, vendorid, ancillaryData);
        }

        /// <summary>
        /// Opens a new SqlConnection on the configured connection string; the caller owns it and
        /// disposes it with a using block, and Open throws if the server cannot be reached.
        /// </summary>
        private IDbConnection GetOpenConnection()
        {
            var conn = new SqlConnection(Config.Sage100ContractorDbConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Generic download for master data. Objects marked for download are inserted with
        /// InsertWithNextId when they have no Id, or updated with the columns from
        /// updateParametersSelector when they do, and results go back through SetSdbResponse.
        /// Errors on one object are reported and skipped; errors in fetching or connecting are
        /// logged and rethrown.
        /// </summary>
        public async Task DownloadToDatabaseAsync<TModel, TToDatabaseModel>(Sage100ContractorDownloadConfig.DownloadOptions downloadOptions, Action<IDictionary<string, object>> insertParameterModifier = null,
            Func<TToDatabaseModel, object> updateParametersSelector = null, bool insertsOnly = false)
            where TModel : Sage100ContractorBase, new()
        {
            SageDebug($"Download for {typeof(TModel).Name} - downloadOptions.Download: {downloadOptions?.Download}");
            // Null options or Download not true skip straight to the closing debug line.
            if (downloadOptions?.Download == true)
            {
                try
                {
                     // Unlike the other downloads, objects that already have an Id are kept so
                     // they can be updated.
                     var active = (await GetFromObjectProcessor<TModel>($"{typeof(TModel).Name}Download"))
                        .Where(obj => obj.Download);

                    using (var conn = GetOpenConnection())
                    {
                        // No transaction: each insert or update stands on its own.
                        var dbGateway = new DatabaseGateway(conn);
                        SageDebug($"{typeof(TModel).Name} - Objects retrieved from Velrilin for download: {active.Count()}");
                        foreach (var obj in active)
                        {
                            try
                            {
                                // A stored key is resent and the object is not written again, even
                                // if it already has an Id.
                                var key = await KeyManager.FindKey<TModel>(obj);

                                if (!string.IsNullOrWhiteSpace(key))
                                {
                                    base.Log.Info($"Key failed to write back to SDB for some reason - attempting to write key back now.");
                                    await SetSdbResponse<TModel>(obj, null, null, key);
                                    continue;
                                }
                                var databaseModel = Mapper.Map<TToDatabaseModel>(obj);
                                string lastInsert = null;
                                if (string.IsNullOrEmpty(obj.Id))
                                {
                                    // InsertWithNextId returns the Id that becomes the reported
                                    // key; the insert parameter hook applies only here.
                                    lastInsert = dbGateway.InsertWithNextId<TToDatabaseModel>(databaseModel, insertParameterModifier);
                                }
                                else if (updateParametersSelector != null)
                                {
                                    // Only the selected columns are updated, for the row whose Id
                                    // matches, and the existing Id is reported back unchanged.
                                    dbGateway.Update<TToDatabaseModel>(updateParametersSelector(databaseModel), new {Id = obj.Id});
                                    lastInsert = obj.Id;
                                }

                                // With an Id and no update selector nothing is written, yet a
                                // success response with a null Id is still sent.
                                await SetSdbResponse(obj, new XElement("Response", "Successfully inserted into database"), null, lastInsert);
                            }
                            catch (Exception e)
                            {
                                SageError($"{typeof(TModel).Name} - Error downloading type: {typeof(Type).Name}");
                                SageError($"{typeof(TModel).Name}{Environment.NewLine}{e.ToString()}");
                                // The failing object gets the full exception text and the loop
                                // continues with the next object.
                                await SetSdbResponse(obj, null, new XElement("Exception", e.ToString()), null);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Reached for failures outside the per-object catch, such as fetching the list
                    // or opening the connection; rethrown so RunAsync stops.
                    SageError($"{typeof(TModel).Name} - Error calling DownloadToDatabaseAsync<{typeof(TModel).FullName}, {typeof(TToDatabaseModel).FullName}>");
                    SageError($"{typeof(TModel).Name} - {Environment.NewLine}{e.Message}");
                    throw;
                }
            }

            SageDebug($"{typeof(TModel).Name} - Finished download for type");
        }

        /// <summary>
        /// Logs an error. With VerboseLogging on, the message is split on Environment.NewLine and
        /// each row gets a prefix, and a message of two or more rows is framed by a row of stars
        /// before and after, so "a" plus NewLine plus "b" makes four log calls. Without it, or with
        /// no config, the message is logged as is.
        /// </summary>
        private void SageError(string message)
        {
            if (Config?.VerboseLogging == true)
            {
                var split = message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                var multiLine = split.Length > 1;
                if (multiLine)
                {
                    Logger.Error("Sage100CError: ************************************************");
                }

                foreach (var row in split)
                {
                    Logger.Error("Sage100CError: " + row);
                }

                if (multiLine)
                {
                    Logger.Error("Sage100CError: ************************************************");
                }
            }
            else
            {
                Logger.Error(message);
            }
        }

        /// <summary>
        /// Debug counterpart of SageError with the same splitting and framing rules and its own
        /// prefix.
        /// </summary>
        private void SageDebug(string message)
        {
            if (Config?.VerboseLogging == true)
            {
                var split = message.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                var multiLine = split.Length > 1;
                if (multiLine)
                {
                    Logger.Debug("Sage100CDebug: ************************************************");
                }

                foreach (var row in split)
                {
                    Logger.Debug("Sage100CDebug: " + row);
                }

                if (multiLine)
                {
                    Logger.Debug("Sage100CDebug: ************************************************");
                }
            }
            else
            {
                Logger.Debug(message);
            }
        }

        /// <summary>
        /// Sends a batch of results to KeyManager.WriteKeys; unlike SetSdbResponse it does not
        /// catch, so a failure reaches the caller.
        /// </summary>
        public async Task SetSdbResponseBatch<T>(IEnumerable<SdbResponseBatchItem<T>> items) where T : Sage100ContractorBase
        {
            await KeyManager.WriteKeys(items);
        }

        /// <summary>
        /// Reports one object's result: the ServiceDbId, the new Id and the status or error element
        /// are traced at debug level, then stored through KeyManager.WriteKey. Any exception is
        /// logged and swallowed, so callers carry on as though the write succeeded.
        /// </summary>
        public async Task SetSdbResponse<TModel>(TModel sage100Model, XElement statusMessage, XElement errorMessage, string newId = null) where TModel : Sage100ContractorBase
        {
            try
            {
                // This object is used only for the trace lines below; WriteKey receives the values
                // separately.
                var sdbResponse = new Sage100ContractorObjectProcessor.SdbResponse()
                {
                    ServiceDbId = sage100Model.ServiceDbId,
                    Id = newId,
                    EntityTypeName = typeof(TModel).Name,
                    SdbStatus = statusMessage,
                    SdbError = errorMessage
                };

                base.Log.Debug("********* Setting SdbResponse *********");
                base.Log.Debug($"ServiceDbId:     {sdbResponse.ServiceDbId}");
                base.Log.Debug("Id:              " + sdbResponse.Id);
                base.Log.Debug("EntityTypeName:  " + sdbResponse.EntityTypeName);
                base.Log.Debug($"SdbStatus:       {sdbResponse.SdbStatus}");
                base.Log.Debug($"SdbError:        {sdbResponse.SdbError}");
                base.Log.Debug("**************************************");

                await KeyManager.WriteKey(sage100Model, newId, statusMessage, errorMessage);
            }
            catch (Exception e)
            {
                SageError($"Error calling SetSdbResponse for type: {typeof(Type).Name}");
                SageError($"{Environment.NewLine}{e.Message}");
            }
        }

        /// <summary>
        /// Fetches a type's list and keeps only objects without an Id that are marked for download,
        /// the same filter most download methods apply inline.
        /// </summary>
        public async Task<IEnumerable<TModel>> GetActiveFromObjectProcessor<TModel>()
            where TModel : Sage100ContractorBase, new()
        {
            return (await GetFromObjectProcessor<TModel>($"{typeof(TModel).Name}Download"))
                .Where(obj => string.IsNullOrEmpty(obj.Id) && obj.Download);
        }

        /// <summary>
        /// Fetches by naming convention: the type name followed by "Download", so ApInvoice uses
        /// ApInvoiceDownload.
        /// </summary>
        public async Task<IEnumerable<TModel>> GetFromObjectProcessor<TModel>()
            where TModel : Sage100ContractorBase, new()
        {
            return await GetFromObjectProcessor<TModel>($"{typeof(TModel).Name}Download");
        }

        /// <summary>
        /// Builds the organization-scoped partner endpoint from OrganizationId, the fixed
        /// application name and the method name, and returns the communicator's task without
        /// awaiting it.
        /// </summary>
        public Task<IEnumerable<T>> GetFromObjectProcessor<T>(string getMethod)
        {
            SageDebug($"{typeof(T).Name} - Getting {typeof(T).Name} object(s) from ObjectProcessor");
            try
            {
                var applicationName = "Sage100Contractor";
                var url = $"api/Organization/{OrganizationId}/Partners/{applicationName}/{getMethod}";
                return ApiCommunicator.GetAsync<IEnumerable<T>>(url);
            }
            catch (Exception e)
            {
                SageError($"Error calling GetActiveFromObjectProcessor for type: {typeof(T).Name}");
                SageError($"{Environment.NewLine}{e.Message}");
                throw;
            }
        }

        /// <summary>
        /// Fetches the uploaded file's bytes by UploadFileId; an empty array is logged as an error
        /// but still returned, and DownloadAttachments then skips it.
        /// </summary>
        public async Task<byte[]> GetAttachmentFile(Attachment attachment) 
        {
            var bytes = await ApiCommunicator.GetUploadedFileBytesByIdAsync(attachment.UploadFileId);
            if (!bytes.Any()) 
            {
                base.Log.Error($"No File was returned from the Api Call for the Attachment SDBId of {attachment.ServiceDbId} and an upload file id of {attachment.UploadFileId}.");
            }
            return bytes;
        }
        /// <summary>
        /// Collects the files for several attachments, logging and dropping any that come back
        /// empty.
        /// </summary>
        public async Task<IEnumerable<UploadedFile>> GetAttachmentFiles(IEnumerable<Attachment> attachments)
        {
            List<UploadedFile> uploadedFiles = new List<UploadedFile>();
            foreach (var attachment in attachments)
            {
                var bytes = await ApiCommunicator.GetUploadedFileBytesByIdAsync(attachment.UploadFileId);
                if (!bytes.Any())
                {
                    base.Log.Error($"No File was returned from the Api Call for the Attachment SDBId of {attachment.ServiceDbId} and an upload file id of {attachment.UploadFileId}.");
                    continue;
                }

                uploadedFiles.Add(new UploadedFile(attachment.FilenName, bytes));
            }

            return uploadedFiles;
        }

        /// <summary>
        /// Writes the objects as indented JSON into a fixed directory, naming the file with a
        /// millisecond timestamp in yyyyMMddHHmmssfff form and the type name; File.WriteAllText
        /// throws if that directory does not exist.
        /// </summary>
        public void SaveToDiskAsJson<T>(IEnumerable<T> objects)
        {
            var dbDirectory = "G:\\Connector App\\output";
            var json = JsonConvert.SerializeObject(objects, Formatting.Indented);
            File.WriteAllText(Path.Combine(dbDirectory, $"{DateTime.Now:yyyyMMddHHmmssfff}_{typeof(T).Name}.json"), json);
        }

    }
}
