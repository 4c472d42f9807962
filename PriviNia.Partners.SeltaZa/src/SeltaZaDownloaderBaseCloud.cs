/*
 * Exports rows flagged for download from the staging database as CSV files, delivers each file to
 * a local folder, by email and/or over FTP, and then clears the flags of the exported rows.
 * RunAsync drives the run. Each export step is switched on by its own configuration section and
 * builds its file in a MemoryStream. Each step hands that file to SendFileAsync, whose return
 * value decides whether the Download flags are reset and saved. FTP delivery goes through
 * UploadFtpFile, which chooses SSH or SSL transport from configuration; the same route carries an
 * optional pulse file reporting the dates read by LatestApprovals. After its own steps, RunAsync
 * calls the base class run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Dapper;
using EntityFramework.Extensions;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.Tools.Ftp;
using PriviNia.Partners.SeltaZa.Csv;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Tools.Notifier;
using PriviNia.Tools.Notifier.ConfigModels;
using CsvConfiguration = CsvHelper.Configuration.Configuration;
using PriviNia.Partners.SeltaZa.ConfigModels;
using ApInvoice = PriviNia.Partners.SeltaZa.Csv.ApInvoice;
using ApInvoiceHeader = PriviNia.Partners.SeltaZa.Models.ApInvoiceHeader;
using ApInvoiceDetail = PriviNia.Partners.SeltaZa.Models.ApInvoiceDetail;
using GnetLogger.Models;
using CsvHelper;
using System.Text;
using System.IO;
using System.Collections;

#pragma warning disable 1591

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// The attribute names the service and ties it to SeltaZaDownloadConfig as its configuration
    /// type.
    /// </summary>
    [ServiceRunner("SeltaZa Downloader - Cloud Service", typeof(SeltaZaDownloadConfig))]
    public class SeltaZaDownloaderBaseCloud : SeltaZaDownloaderBase
    {
        /// <summary>
        /// Used only by SendFileAsync for email delivery; it is created once per instance with a
        /// default sender configuration.
        /// </summary>
        private NotificationHelper _notifier;
        /// <summary>
        /// Kept so that LatestApprovals can read the organization id for its query.
        /// </summary>
        private ServiceConfigurationBase _serviceConfiguration;

        /// <summary>
        /// Maps configuration keys to the InvoiceSource values stored on invoice headers. RunAsync
        /// looks entries up by key, and DownloadApInvoiceImportCsvAsync compares headers against
        /// the values; headers that match no value form the "other" export.
        /// </summary>
        private static Dictionary<string, string> invoiceSources = new Dictionary<string, string>
        {
            {"Concur_SAE", "Concur Expense(SAE)"},
            {"Concur_PRAE", "Concur Invoice(PRAE)"}
        };

        /// <summary>
        /// MEF fills this constructor from three named imports, and all of them are passed on to
        /// the base class.
        /// </summary>
        [ImportingConstructor]
        public SeltaZaDownloaderBaseCloud([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator, [Import("jobId")] Guid jobId) : base(serviceConfiguration, apiCommunicator, jobId)
        {
            _notifier = new NotificationHelper(new NotificationSenderConfig());
            _serviceConfiguration = serviceConfiguration;
        }

        public async Task SendFtpPulse()
        {
            // When FtpPulseOptions is null, each setting falls back to its default: the default
            // file name, no subfolder and no timestamp.
            var fileName = Config.FtpPulseOptions?.FileName ?? "VelrilinServicePulse.txt";
            var filePath = Config.FtpPulseOptions?.FilePath ?? "";
            var appendTimestamp = Config.FtpPulseOptions?.AppendTimestamp ?? false;
            // The timestamp is "_" followed by 17 digits, down to milliseconds. It is spliced in
            // before the extension, for example VelrilinServicePulse_<17 digits>.txt.
            var timestamp = appendTimestamp ? "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") : "";

            using (var ms = new System.IO.MemoryStream())
            {
                var sw = new System.IO.StreamWriter(ms);
                // The approval dates are queried before anything is written, so a slow or failing
                // query delays only this pulse.
                var approvalDates = LatestApprovals();

                sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - (yyyy-MM-dd HH:mm:ss / 24 hour time) - Velrilin Service Pulse");
                // WriteLine(sw.NewLine) writes the line break twice, which leaves two empty lines
                // between the heading and the dates.
                sw.WriteLine(sw.NewLine);
                sw.WriteLine($"Last Processed Time Entry Approval: {approvalDates.MaxTimeEntryApprovedDate}");
                sw.WriteLine($"Last Processed Expense Approval: {approvalDates.MaxExpensesApprovedDate}");
                sw.Flush();
                // The stream is rewound so that the upload reads the report from its first byte.
                ms.Seek(0, SeekOrigin.Begin);
                
                string newFile;
                if (appendTimestamp)
                {
                    // For example, "pulse.txt" with the option set becomes "pulse" + "_<17
                    // digits>" + ".txt".
                    var justfilename = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    var extension = System.IO.Path.GetExtension(fileName);

                    newFile = justfilename + timestamp + extension;
                }
                else
                {
                    newFile = fileName;
                }

                string fullpath;
                // A folder setting of "reports" gives "./reports/<name>", a relative path; the
                // connector also receives the sandbox folder as its base.
                if (!string.IsNullOrWhiteSpace(filePath))
                    fullpath = "./" + filePath + "/" + newFile;
                else
                    fullpath = newFile;

                UploadFtpFile(fullpath, ms);
            }
        }

        public void UploadFtpFile(string fileName, System.IO.MemoryStream stream)
        {
            // Only SshFtp selects the SSH connector. SslFtp and every other protocol value use the
            // FTPS connector.
            if (Config.FtpDestinationProtocol == FtpDownloadProtocols.SshFtp)
                UploadFtpFileUsingSshFtp(fileName, stream);
            else if (Config.FtpDestinationProtocol == FtpDownloadProtocols.SslFtp)
                UploadFtpFileUsingSslFtp(fileName, stream);
            else
                UploadFtpFileUsingSslFtp(fileName, stream);
        }

        public void UploadFtpFileUsingSslFtp(string fileName, System.IO.MemoryStream ms)
        {
            var host = Config.CsvImportFtpDestinationHost;
            var username = Config.CsvImportFtpDestinationUsername;
            var password = Config.CsvImportFtpDestinationPassword;
            // When no port is configured, the FTPS connection uses 990.
            var port = Config.CsvImportFtpDestinationPort ?? 990;

            var connector = new FtpsConnector(host, username, password, port, Config.CsvImportFtpDestinationEncryptionMode);
            connector.WriteFile(fileName, ms, Config.CsvImportFtpDestinationSandboxFolder ?? "./");
        }

        public void UploadFtpFileUsingSshFtp(string fileName, System.IO.MemoryStream memoryStream)
        {
            var host = Config.CsvImportFtpDestinationHost;
            var basePath = Config.CsvImportFtpDestinationSandboxFolder ?? "./";
            var username = Config.CsvImportFtpDestinationUsername;
            var password = Config.CsvImportFtpDestinationPassword;
            // When no port is configured, the SSH connection uses 22.
            var port = Config.CsvImportFtpDestinationPort ?? 22;

            // The sandbox folder, or "./" when it is unset, is given both as the connector's base
            // path and to WriteFile.
            var connector = new FtpConnector(host, basePath, username, password, port);
            connector.WriteFile(fileName, memoryStream, Config.CsvImportFtpDestinationSandboxFolder ?? "./");
        }

        public override async Task RunAsync()
        {
            // The mapper is set before any export step runs.
            Mapper = ModelMapper.GetMapper();
            // This stamp has 18 digits, four of them fractions of a second. It is shared by the
            // scale ticket file name and the per-source AP invoice and pre-time file names for
            // this run, while those methods build separate 17-digit stamps for their single-file
            // names.
            var currentDate = DateTime.Now.ToString("yyyyMMddHHmmssffff");

            // The steps run in a fixed order, each one awaited before the next. An exception from
            // a download step is not caught here, so the later steps and base.RunAsync do not run.
            if (Config.DownloadCsvScaleTicketsImport?.Generate ?? false)
            {
                Log.Info("Downloading scale ticket import file.");
                await DownloadScaleTicketCsvAsync(currentDate);
            }

            if (Config.DownloadCsvPreTimeImport?.Generate ?? false)
            {
                Log.Info("Downloading pre-time CSV import file.");
                await DownloadCsvPreTimeImportAsync(currentDate);
            }

            if (Config.DownloadCsvApInvoiceImport?.Generate ?? false)
            {
                Log.Info("Downloading AP invoice import file(s).");

                // The run goes on after this error; with all three options off, none of the AP
                // exports below is called.
                if (!Config.DownloadCsvApInvoiceImport.SAEExpenseInvoices &&
                    !Config.DownloadCsvApInvoiceImport.PRAEInvoices &&
                    !Config.DownloadCsvApInvoiceImport.OtherInvoices)
                {
                    Log.Error("Please specify the type of ApInvoices you want to send. Configuration is invalid.");
                }

                // Each enabled invoice kind is a separate pass with its own database read, its own
                // files and its own flag clearing. Passing null selects the headers whose source
                // matches neither dictionary value.
                if (Config.DownloadCsvApInvoiceImport.SAEExpenseInvoices)
                    await DownloadApInvoiceImportCsvAsync(currentDate, invoiceSources["Concur_SAE"]);
                if (Config.DownloadCsvApInvoiceImport.PRAEInvoices)
                    await DownloadApInvoiceImportCsvAsync(currentDate, invoiceSources["Concur_PRAE"]);
                if (Config.DownloadCsvApInvoiceImport.OtherInvoices)
                    await DownloadApInvoiceImportCsvAsync(currentDate, null);
            }

            if (Config.DownloadCsvPoReceivingImport?.Generate ?? false)
            {
                Log.Info("Downloading PO Receiving Import file(s).");
                await DownloadCsvPoReceivingImportAsync();
            }

            // Only pulse failures are caught and logged, so a failed upload still lets
            // base.RunAsync run.
            if (Config.FtpPulseOptions?.SendFtpPulse == true)
            {
                Log.Info("Sending ftp pulse.");
                try
                {
                    await SendFtpPulse();
                }
                catch (Exception ex)
                {
                    Log.Error("There was a problem sending the pulse.");
                    Log.Error(ex.ToString());
                }
            }

            await base.RunAsync();
        }

        private async Task DownloadScaleTicketCsvAsync(string timestamp)
        {
            Log.Debug($"Starting Spectrum Scale Ticket Csv Download for Organization {OrganizationId}.");

            using (var sdbContext = new PelrodorSdbContext())
            {
                // The tickets are materialized once, so the entities written to the file are the
                // same ones whose flags are later cleared and saved.
                var scaleTickets = sdbContext.ScaleTickets
                    .Where(x => x.OrganizationId == OrganizationId && x.Download)
                    .ToList();

                if (!scaleTickets.Any())
                {
                    Log.Debug($"No eligible Scale Tickets found.");
                    return;
                }

                // The CSV is written without a header row.
                var csvConfiguration = new CsvConfiguration { HasHeaderRecord = false };

                var sendFile = false;

                using (var ms = new MemoryStream())
                {
                    using (var streamWriter = new StreamWriter(ms))
                    {
                        var csvFile = new CsvWriter(streamWriter, csvConfiguration);
                        csvFile.WriteRecords(scaleTickets.Select(CsvMapper.ToCsvModel).ToArray());
                        await streamWriter.FlushAsync();
                        ms.Seek(0, SeekOrigin.Begin);

                        // With the run stamp, the name is "ScaleTickets-<18 digits>.csv".
                        var staticFilename = "ScaleTickets-" + timestamp + ".csv";
                        var csvSettings = Config.DownloadCsvScaleTicketsImport;
                        sendFile = await SendFileAsync(csvSettings, "Scale Ticket Import", staticFilename, ms);
                    }
                }

                // Only the tickets written to the file are cleared; a ticket flagged after the read
                // stays pending. Flags are cleared only when SendFileAsync reported a delivery
                // attempt.
                if (sendFile)
                {
                    // Each cleared ticket also gets its modification time set in UTC before the
                    // single SaveChanges.
                    scaleTickets.ForEach(st => { st.Download = false; st.ModifiedUtc = DateTime.UtcNow; });
                    sdbContext.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Tries each enabled channel in turn: local file, email, then FTP. The channels are
        /// independent, so one file can go out by all three. It returns true when at least one
        /// channel is enabled, even if that channel had no path or no addresses and nothing left.
        /// Callers use the result to decide whether to clear Download flags.
        /// </summary>
        private async Task<bool> SendFileAsync(
            CsvDownloadOptions importSettings,
            string processName,
            string filename,
            MemoryStream ms)
        {
            var downloadAttempted = false;

            if (importSettings.SaveLocally)
            {
                // A missing path only logs a warning; nothing is written locally.
                if (string.IsNullOrEmpty(importSettings.FilePath))
                {
                    Log.Warn($"{processName} was marked to download locally, but no file path specified in configuration.");
                }
                else
                {
                    var targetFile = System.IO.Path.Combine(importSettings.FilePath, filename);
                    Log.Info($"Writing {processName} file to {targetFile}.");
                    // ToArray copies the whole buffer, whatever the stream position is.
                    System.IO.File.WriteAllBytes(targetFile, ms.ToArray());
                }
                // This is set even when the path was missing and no file was written.
                downloadAttempted = true;
            }

            if (importSettings.SendEmail)
            {
                if (!importSettings.EmailAddresses.Any())
                {
                    Log.Warn($"{processName} is configured to send emails, but no Email addresses specified.");
                }
                else
                {
                    Log.Info($"Sending {processName} to emails: {string.Join(", ", importSettings.EmailAddresses)}");

                    // The subject is "New <process name> for <short date in the current culture>".
                    // The attachment is this same stream under the given file name.
                    await _notifier.SendMessage(
                        importSettings.EmailAddresses,
                        "New " + processName + " for " + DateTime.Now.ToString("d"),
                        false,
                        "Spectrum " + processName,
                        new[] { new Tuple<System.IO.Stream, string>(ms, filename) });
                }
                // This is set even when the address list was empty and no email was sent.
                downloadAttempted = true;
            }

            if (importSettings.SendFtp)
            {
                Log.Info($"Writing {processName} file to FTP.");
                // An email attachment above reads the stream to its end.
                ms.Seek(0, SeekOrigin.Begin);
                UploadFtpFile(filename, ms);
                downloadAttempted = true;
            }

            if (!downloadAttempted)
                Log.Warn($"No method of download specified - download will be skipped for {processName}.");

            return downloadAttempted;
        }

        //APInvoice
        private async Task DownloadApInvoiceImportCsvAsync(string timestamp, string invoiceSource = null)
        {
            using (var sdbContext = new PelrodorSdbContext())
            {
                // All flagged headers and details for the organization are loaded first. The
                // source filter below runs in memory on these lists.
                var headers = sdbContext.ApInvoiceHeaders
                    .Where(header => header.Download && header.OrganizationId == OrganizationId)
                    .ToList();
                var details = sdbContext.ApInvoiceDetails
                    .Where(detail => detail.Download && detail.OrganizationId == OrganizationId)
                    .ToList();

                var filteredHeaders = new List<ApInvoiceHeader>();
                var filteredDetails = new List<ApInvoiceDetail>();

                // The header's InvoiceSource must equal the dictionary value exactly.
                if (invoiceSource != null)
                {
                    filteredHeaders = headers
                        .Where(h => h.InvoiceSource == invoiceSource)
                        .ToList();
                }
                else
                {
                    //Doesn't match any configured 'source'. Concur_PRAE and Concur_SAE are defined in the dictionary above.
                    filteredHeaders = headers
                        .Where(h => !invoiceSources.Values.Contains(h.InvoiceSource))
                        .ToList();
                }

                // A detail is kept only if its header passed the filter. A flagged detail whose
                // header is not flagged, or belongs to another source, is left out and keeps its
                // flag.
                filteredDetails = details
                    .Where(d => filteredHeaders.Any(x => x.Id == d.ApInvoiceHeaderId))
                    .ToList();


                //One staticFilename per tick (specified by hour:minute:seconds var)
                var staticFilename = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_ApInvoice.csv";

                if (filteredHeaders.Any() || filteredDetails.Any())
                {
                    // The mapper builds invoices only from the filtered headers and details.
                    var mapper = new CsvImportMapper(filteredHeaders, filteredDetails, OrganizationId);
                    var invoices = mapper.GetApInvoices();

                    IEnumerable<IGrouping<string, ApInvoice>> invoicesPerFile;
                    
                    //Config option set to put all files into 1 single file, rather than 1 file per source data file.
                    if (Config.DownloadCsvApInvoiceImport.OutputOneFile)
                    {
                        //Group per use of static filename w/ time.
                        invoicesPerFile = invoices.GroupBy(invoice => staticFilename);
                    }
                    else //Default behavior, one file per datafile (split into PRE/POST)
                    {
                        invoicesPerFile = invoices.GroupBy(invoice => invoice.SourceFilename);
                    }

                    // One CSV file is built and delivered per group.
                    foreach (var group in invoicesPerFile)
                    {
                        var sendFile = false;
                        // The source name is used only by the per-source naming below; in
                        // single-file mode the fixed name is used instead.
                        var sourceFilename = group.First().SourceFilename;
                        var splitSourceFileName = System.IO.Path.GetFileNameWithoutExtension(sourceFilename);
                        var splitSourceFileNameExt = System.IO.Path.GetExtension(sourceFilename);

                        // This counts every invoice the mapper returned, across all groups. For
                        // example, two source files with 5 and 7 invoices both get "_(12_records)"
                        // in their names.
                        var recordCount = invoices.Count().ToString();
                        string outputFilename;

                        if (Config.DownloadCsvApInvoiceImport.OutputOneFile)
                        {
                            outputFilename = staticFilename;
                        }
                        else
                        {
                            // The name is the source base name, a fixed tag, the run stamp from
                            // RunAsync, the record count in parentheses and then the source
                            // extension.
                            outputFilename = splitSourceFileName + "_Spectrum_" + timestamp + "_(" + recordCount + "_records)" + splitSourceFileNameExt;
                        }

                        // The invoices' CSV strings are joined with no separator added between
                        // them.
                        var csvData = string.Join("", group.Select(invoice => invoice.ToCsvString()));

                        var processName = "AP Invoice";
                        // The source is appended so that logs and the email subject show which
                        // invoice kind the file holds.
                        if (invoiceSource != null)
                            processName += " - " + invoiceSource;

                        using (var ms = new MemoryStream())
                        {
                            using (var streamWriter = new StreamWriter(ms))
                            {
                                streamWriter.Write(csvData);
                                streamWriter.Flush();
                                ms.Seek(0, SeekOrigin.Begin);

                                sendFile = await SendFileAsync(
                                    importSettings: Config.DownloadCsvApInvoiceImport,
                                    processName: processName,
                                    filename: outputFilename,
                                    ms: ms);
                            }
                        }

                        // Delivery of any group clears the flags of every filtered header and
                        // detail, not only those in that group.
                        if (sendFile)
                        {
                            filteredHeaders.ForEach(h => h.Download = false);
                            filteredDetails.ForEach(d => d.Download = false);
                        }
                    }

                    // Changes are saved once, after all groups. This also runs when nothing was
                    // delivered, and then no flag changes are pending.
                    await sdbContext.SaveChangesAsync();
                }
            }
        }

        private async Task DownloadCsvPoReceivingImportAsync()
        {
            //One staticFilename per tick (specified by hour:minute:seconds var)
            var staticFilename = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "PoReceiving.csv";

            using (var sdbContext = new PelrodorSdbContext())
            {
                var headers = sdbContext.PoReceivingHeaders
                    .Where(header => header.Download && header.OrganizationId == OrganizationId)
                    .ToList();
                var details = sdbContext.PoReceivingDetails
                    .Where(detail => detail.Download && detail.OrganizationId == OrganizationId)
                    .ToList();

                // Only details whose header is also flagged are exported and cleared; other
                // flagged details keep their flag.
                details = details
                    .Where(d => headers.Any(x => x.Id == d.PoReceivingHeaderId))
                    .ToList();

                if (headers.Any() || details.Any())
                {
                    var mapper = new CsvImportMapper(headers, details, OrganizationId);
                    var poReceivings = mapper.GetPoRecevings();

                    var sendFile = false;
                    // The receivings' CSV strings are joined with no separator added between them,
                    // into one file per run.
                    var csvData = string.Join("", poReceivings.Select(po => po.ToCsvString()));

                    var processName = "PO Receiving";

                    using (var ms = new MemoryStream())
                    {
                        using (var streamWriter = new StreamWriter(ms))
                        {
                            streamWriter.Write(csvData);
                            streamWriter.Flush();
                            ms.Seek(0, SeekOrigin.Begin);

                            sendFile = await SendFileAsync(Config.DownloadCsvPoReceivingImport, processName, staticFilename, ms);
                        }
                    }

                    // Flags are cleared only when SendFileAsync reported an enabled channel. The
                    // save below then writes them.
                    if (sendFile)
                    {
                        headers.ForEach(h => h.Download = false);
                        details.ForEach(d => d.Download = false);
                    }

                    await sdbContext.SaveChangesAsync();
                }
            }
        }

        private async Task DownloadCsvPreTimeImportAsync(string timestamp)
        {
            using (var sdbContext = new PelrodorSdbContext())
            {
                // The time cards are read once; every card in this list is exported and, on
                // delivery, has its flag cleared below.
                var timeCards = sdbContext.PreTimeCardImports
                    .Where(preTimeCard => preTimeCard.Download && preTimeCard.OrganizationId == OrganizationId)
                    .ToList();

                //One staticFilename per export (specified by hour:minute:seconds var)
                var staticFilename = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_PreTimeCardImport.csv";

                if (timeCards.Any())
                {
                    IEnumerable<IGrouping<string, PreTimeCardImport>> timeCardsPerFile;
                    
                    //Config option set to put all files into 1 single file, rather than 1 file per source data file.
                    if (Config.DownloadCsvPreTimeImport.OutputOneFile)
                    {
                        //Group per use of static filename w/ time.
                        timeCardsPerFile = timeCards.GroupBy(timeCard => staticFilename);
                    }
                    else //Default behavior, one file per datafile (split into PRE/POST)
                    {
                        // The time cards were read once above; only those have their flag cleared
                        // below.
                        timeCardsPerFile = timeCards.GroupBy(timeCard => timeCard.SourceFilename);
                    }

                    var sendFile = false;

                    foreach (var group in timeCardsPerFile)
                    {
                        // Each file is written without a header row.
                        var csvConfiguration = new CsvConfiguration { HasHeaderRecord = false };
                        var timeCardsCsv = group.Select(CsvMapper.ToCsvModel).ToList();

                        var sourceFilename = group.First().SourceFilename;
                        var splitSourceFileName = System.IO.Path.GetFileNameWithoutExtension(sourceFilename);
                        var splitSourceFileNameExt = System.IO.Path.GetExtension(sourceFilename);

                        // Unlike the AP invoice names, this count covers only the group, so a
                        // group of 4 cards gives "_(4_records)".
                        var recordCount = timeCardsCsv.Count.ToString();
                        string outputFilename;

                        if (Config.DownloadCsvPreTimeImport.OutputOneFile)
                        {
                            outputFilename = staticFilename;
                        }
                        else
                        {
                            outputFilename = splitSourceFileName + "_Spectrum_" + timestamp + "_(" + recordCount + "_records)" + splitSourceFileNameExt;
                        }

                        using (var ms = new MemoryStream())
                        {
                            // new UTF8Encoding() writes no byte-order mark at the start of the
                            // file.
                            using (var streamWriter = new StreamWriter(ms, new UTF8Encoding()))
                            using (var csvFile = new CsvWriter(streamWriter, csvConfiguration))
                            {
                                csvFile.WriteRecords(timeCardsCsv);
                                streamWriter.Flush();
                                ms.Seek(0, SeekOrigin.Begin);
                                // Each group's result overwrites sendFile; the flags are not
                                // cleared inside this loop.
                                sendFile = await SendFileAsync(Config.DownloadCsvPreTimeImport, "Pretime Export", outputFilename, ms);
                            }
                        }
                    }

                    // sendFile is overwritten on every pass of the loop, so only the outcome of
                    // the last group decides whether the flags are cleared. When it is set, the
                    // flags are cleared for every time card read above.
                    if (sendFile)
                    {
                        timeCards.ForEach(preTimeCard => preTimeCard.Download = false);
                        sdbContext.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Reads, for this organization, the newest approval dates among time entries and expenses
        /// that have already been exported. Fixed default dates are returned only when the query
        /// throws.
        /// </summary>
        public ApprovalDates LatestApprovals()
        {
            var maxApprovedDates = new ApprovalDates()
            {
                MaxTimeEntryApprovedDate = new DateTime(1980, 1, 1),
                MaxExpensesApprovedDate = new DateTime(1980, 1, 1)
            };

            // The context is used only to get the connection string for the raw Dapper query
            // below.
            var pelrodorSdbContext = new PelrodorSdbContext();
            var connectionString = pelrodorSdbContext.Database.Connection.ConnectionString;

            try
            {
                using (var db = new SqlConnection(connectionString))
                {
                    // Each maximum covers rows whose Download is 0, that is, rows already
                    // exported. The final select returns one row whose column aliases match the
                    // ApprovalDates properties.
                    var sql = @"
                declare @MaxTimeEntryApprovedDate datetime;
                declare @MaxExpensesApprovedDate datetime;
    
                select
    	            @MaxTimeEntryApprovedDate = max(ApprovedDate)
                from NovatimeSdb.dbo.TimeEntries
                where OrganizationId = @OrganizationId and Download = 0
    
                select
    	            @MaxExpensesApprovedDate = max(StagingApprovedDate)
                from NovatimeSdb.dbo.Expenses
                where OrganizationId = @OrganizationId and Download = 0
    
                select
    	            'MaxTimeEntryApprovedDate' = @MaxTimeEntryApprovedDate,
    	            'MaxExpensesApprovedDate' = @MaxExpensesApprovedDate
                ";

                    // Dapper maps the columns by name onto ApprovalDates. Buffered is true, so the
                    // rows are read before the connection is disposed.
                    var results = db.Query<ApprovalDates>(sql,
                        new { OrganizationId = _serviceConfiguration.Organization.Id },
                        null,
                        true,
                        null,
                        null);

                    return results.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // The failure is written to the console only, and execution falls through to
                // return the defaults.
                Console.WriteLine("Error retrieving latest approval dates. Default returned.", ex);
            }

            return maxApprovedDates;
        }

        /// <summary>
        /// Target of the Dapper mapping in LatestApprovals, so the property names must match the
        /// SQL column aliases.
        /// </summary>
        public class ApprovalDates
        {
            public DateTime MaxTimeEntryApprovedDate { get; set; }
            public DateTime MaxExpensesApprovedDate { get; set; }
        }
    }
}
