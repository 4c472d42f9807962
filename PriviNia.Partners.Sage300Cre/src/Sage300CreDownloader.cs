/*
 * Exports pending job cost queue rows for one organization as a headerless CSV file and emails
 * them as an attachment, or sends a "no new records" email when nothing is pending. RunAsync
 * builds the notifier and, when the configuration asks for it, runs the generic GenerateCsv for
 * the job cost entity and map. The export reads rows flagged for download, writes them through a
 * CsvHelper class map into an in-memory stream, and hands that stream to SendFileAsync. Only after
 * that send reports success does a batch update clear the flag on the exported rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using EntityFramework.Extensions;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Models.FlatFile;
using PriviNia.Tools.Notifier;
using PriviNia.Tools.Notifier.ConfigModels;
using System.Collections;
using GnetLogger.Models;
using PriviNia.Partners.Sage300Cre.Models;


namespace PriviNia.Partners.Sage300Cre
{
    /// <summary>
    /// Registers the runner under this display name and ties it to the configuration type that
    /// supplies Config.
    /// </summary>
    [ServiceRunner("Sage300Cre Downloader", typeof(Sage300CreCloudDownloadConfig))]
    public class Sage300CreDownloader : ServiceRunner<Sage300CreCloudDownloadConfig>
    {
        /// <summary>
        /// Assigned only inside RunAsync, so the send helpers depend on RunAsync having run first
        /// to create it.
        /// </summary>
        private NotificationHelper _notifier;
        /// <summary>
        /// MEF builds the runner through this constructor, filling the parameters from the exports
        /// named "serviceConfiguration" and "jobId".
        /// </summary>
        [ImportingConstructor]
        public Sage300CreDownloader([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("jobId")] Guid jobId)
            : base(serviceConfiguration, jobId)
        {
        }

        public override async Task RunAsync()
        {
            try
            {
                // The notifier is rebuilt on every run with a fixed sender address and no other
                // settings.
                _notifier = new NotificationHelper(new NotificationSenderConfig
                {
                    FromEmailAddress = "no_reply@mailer.example"
                });

                // Job Cost Csv Queue Table
                if (Config?.GenerateJobCostCsv ?? false)
                    await GenerateCsv<JobCostCsv, JobCostCsvMap>();
            }
            catch (Exception e)
            {
                Log.Error("Exception while executing RunAsync", e);
                // Rethrows after logging so the caller still sees the failure with its original
                // stack trace.
                throw;
            }
        }

        /// <summary>
        /// Same steps as GenerateCsv but fixed to JobCostCsv, with a .jcd extension and the process
        /// name "Job Cost Import".
        /// </summary>
        public async Task GenerateJobCostCsv()
        {
            var importSettings = Config.CsvDownloadOptions;
            var config = new CsvHelper.Configuration.Configuration {HasHeaderRecord = false};
            // Common ts for files
            string ts;
            using (var context = new Sage300CreContext())
            {
                var dt = DateTime.Now;
                // Eighteen digits, year through ten-thousandths of a second, so files made in
                // separate runs get distinct names unless two runs start in the same tick.
                ts = dt.ToString("yyyyMMddHHmmssffff");
                var dataForCsv = context.JobCostCsv
                    .Where(csv => csv.OrganizationId == OrganizationId && csv.Download);
                Log.Debug($"JobCosts found: {dataForCsv.Count()}");
                if (!dataForCsv.Any())
                {
                    Log.Debug("No Job Costs found to download. Sending 'No New Records' email.");
                    var done = await SendNoRecordsEmailAsync(importSettings, "Job Cost Import");

                    return;
                }
                
                using (var ms = new MemoryStream())
                using (var sw = new StreamWriter(ms))
                {
                    var csvWriter = new CsvWriter(sw, config);
                    csvWriter.Configuration.RegisterClassMap<JobCostCsvMap>();
                    Log.Debug("Creating csv (the file is formatted as a csv but uses a .jcd extension used for importing into Sage300Cre)");
                    // Materialises the rows once, so the file and the list of ids to clear come
                    // from the same query result.
                    var written = dataForCsv.ToList();
                    csvWriter.WriteRecords(written);
                    var writtenIds = written.Select(csv => csv.ServiceDbId).ToList();
                    // Pushes buffered text into the MemoryStream, without which the rewound stream
                    // could be sent short or empty.
                    sw.Flush();
                    
                    var filename = $"Sage300Cre_JobCostImport_{ts}.jcd";
                    Log.Debug($"Filename for attachment: {filename}");

                    // Rewind to start of stream
                    ms.Seek(0, SeekOrigin.Begin);
                    Log.Debug("Sending email/file");
                    var done = await SendFileAsync(importSettings, "Job Cost Import", filename, ms);

                    if (done)
                        dataForCsv.Where(csv => writtenIds.Contains(csv.ServiceDbId)).Update(st => new JobCostCsv
                        {
                            Download = false,
                            ModifiedUtc = DateTime.UtcNow
                        });
                }
            }
        }

        /// <summary>
        /// TEntity must derive from Sage300CreBase for OrganizationId, Download, ServiceDbId and
        /// ModifiedUtc, and needs a parameterless constructor for the update expression; TMap is
        /// the CsvHelper map that sets the column layout.
        /// </summary>
        public async Task GenerateCsv<TEntity, TMap>() where TEntity : Sage300CreBase, new() where TMap : ClassMap<TEntity>
        {
            var importSettings = Config.CsvDownloadOptions;
            // No header row is written, so the file holds data lines only, in the column order set
            // by TMap.
            var config = new CsvHelper.Configuration.Configuration {HasHeaderRecord = false};
            // Common ts for files
            string ts;
            using (var context = new Sage300CreContext())
            {
                var dt = DateTime.Now;
                ts = dt.ToString("yyyyMMddHHmmssffff");
                var entityName = typeof(TEntity).Name;
                // Replace removes every "Csv" in the name, not only the suffix; for JobCostCsv the
                // name becomes JobCost.
                if(entityName.EndsWith("Csv")) entityName = entityName.Replace("Csv","");
                var dataForCsv = context.Set<TEntity>()
                    .Where(csv => csv.OrganizationId == OrganizationId && csv.Download);
                // Count, Any and the write each run a separate database query, so the rows seen
                // may differ between steps if the table changes during the run.
                Log.Debug($"{entityName}s found: {dataForCsv.Count()}");
                if (!dataForCsv.Any())
                {
                    Log.Debug($"No {entityName}s found to download. Sending 'No New Records' email.");
                    // The result is not checked; the method returns either way with no rows
                    // changed.
                    var done = await SendNoRecordsEmailAsync(importSettings, $"{entityName}s Import");

                    return;
                }
                
                using (var ms = new MemoryStream())
                using (var sw = new StreamWriter(ms))
                {
                    var csvWriter = new CsvWriter(sw, config);
                    csvWriter.Configuration.RegisterClassMap<TMap>();
                    Log.Debug("Creating csv (the file is formatted as a csv but uses a .jcc extension used for importing into Sage300Cre)");
                    var written = dataForCsv.ToList();
                    csvWriter.WriteRecords(written);
                    var writtenIds = written.Select(csv => csv.ServiceDbId).ToList();
                    sw.Flush();
                    
                    // For JobCostCsv this gives Sage300Cre_JobCostImport_ followed by the
                    // timestamp and .jcc.
                    var filename = $"Sage300Cre_{entityName}Import_{ts}.jcc";
                    Log.Debug($"Filename for attachment: {filename}");

                    // Rewind to start of stream
                    ms.Seek(0, SeekOrigin.Begin);
                    Log.Debug("Sending email/file");
                    // The process name here is "JobCost Import", while the empty case above uses
                    // the plural "JobCosts Import".
                    var done = await SendFileAsync(importSettings, $"{entityName} Import", filename, ms);

                    // Clears the Download flag only after the send step reports success, so
                    // records stay pending and are picked up again on the next run if nothing went
                    // out. Only the rows written to the file are cleared, so rows flagged after it
                    // was written stay pending.
                    if (done)
                        dataForCsv.Where(csv => writtenIds.Contains(csv.ServiceDbId)).Update(st => new TEntity
                        {
                            Download = false,
                            ModifiedUtc = DateTime.UtcNow
                        });
                }
            }
        }

        /// <summary>
        /// Returns true whenever SendEmail is set, including the case with an empty address list
        /// where only a warning is logged; returns false with a warning when email is off.
        /// </summary>
        private async Task<bool> SendNoRecordsEmailAsync(CsvDownloadOptions importSettings, string processName)
        {
            var done = false;
            if (importSettings.SendEmail)
            {
                if (!importSettings.EmailAddresses.Any())
                {
                    Log.Warn($"{processName} is configured to send emails, but no Email addresses specified.");
                }
                else
                {
                    Log.Info($"Sending {processName} to emails: {string.Join(", ", importSettings.EmailAddresses)}");

                    await
                        _notifier.SendMessage(importSettings.EmailAddresses,
                            $"No new records found when running {processName} for {DateTime.Now.ToString("d")}", false,
                            $"Sage300Cre {processName}");
                }
                done = true;
            }
            if (!done)
            {
                Log.Warn($"No method of download specified - download will be skipped for {processName}.");
            }
            return done;
        }

        /// <summary>
        /// Follows the same true/false rules as the no-records helper, but attaches the stream
        /// under the given filename; the stream is left open and is disposed by the caller's using
        /// block.
        /// </summary>
        private async Task<bool> SendFileAsync(CsvDownloadOptions importSettings, string processName, string filename, MemoryStream ms)
        {
            var done = false;
            if (importSettings.SendEmail)
            {
                if (!importSettings.EmailAddresses.Any())
                {
                    Log.Warn($"{processName} is configured to send emails, but no Email addresses specified.");
                }
                else
                {
                    var emailMessage = $"New {processName} for {DateTime.Now.ToString("d")}";
                    var emailSubject = $"Sage300Cre {processName}";
                    Log.Info($"Sending {processName} to emails: {string.Join(", ", importSettings.EmailAddresses)}");
                    await
                        _notifier.SendMessage(importSettings.EmailAddresses, emailMessage, false,
                            emailSubject,
                            new[] { new Tuple<Stream, string>(ms, filename) });
                }
                done = true;
            }
            if (!done)
            {
                Log.Warn($"No method of download specified - download will be skipped for {processName}.");
            }
            return done;
        }
    }
}
