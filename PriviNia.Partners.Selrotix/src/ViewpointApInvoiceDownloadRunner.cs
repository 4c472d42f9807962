/*
 * Downloads approved AP invoices from the service API, writes them into the target accounting
 * database as entry batches, and reports the resulting keys and errors back to the API. It can
 * also store the invoices' attachments and send summary emails. RunAsync resolves the system
 * config and connection string, builds the shared dbMutator, and then calls InsertApInvoicesAsync,
 * which works through each company and each month-and-group of invoices. Each batch is written
 * inside one transaction with savepoints, so a failing invoice is rolled back on its own while
 * earlier successes stay. After all companies, attachments whose batch rows have since been posted
 * are re-pointed and then written in chunks of 20, either to disk or to an attachment database.
 * PO-line conflicts collected during the run feed a separate support email at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;
using PriviNia.Partners.Selrotix.DownloadValidators;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Keys;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.EmailTemplateData;
using PriviNia.Partners.Selrotix.Models.EmailTemplateData.ApTransaction;
using static PriviNia.Partners.Selrotix.ViewpointObjectProcessor;
using Polly;
using Polly.Timeout;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using Dapper;
using System.Data.SqlClient;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// The attribute registers the runner under the same display name as ServiceName and pairs it
    /// with the two config types that are also the base class's type arguments.
    /// </summary>
    [ServiceRunner("Viewpoint ApInvoice Download Runner", typeof(ViewpointApInvoiceDownloadConfig), typeof(ConnectionAndStandardConfigs))]
    public class ViewpointApInvoiceDownloadRunner : ServiceRunner<ViewpointApInvoiceDownloadConfig, ConnectionAndStandardConfigs>
    {
        public const string ServiceName = "Viewpoint ApInvoice Download Runner";
        /// <summary>
        /// Passed to SetUpTargetPath whenever an attachment directory path is built, both when
        /// directories are pre-created and when each file's target path is formed.
        /// </summary>
        public const string ModuleName = "AP";

        /// <summary>
        /// Set only by GetUploadConfig. SetProps and every ApInvoiceRecordWriter read it, so
        /// GetUploadConfig must run before either of them, or they receive null.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// The only recipient of the PO-line-in-use summary built by SendPoLinesInUseEmailAsync.
        /// </summary>
        private const string SupportEmail = "support@vendor.example";



        public IPriviNiaApiCommunicator ApiCommunicator { get; }
        private Organization Org { get; }
        /// <summary>
        /// Replaced each time SetProps runs. The invoice loop, the verify helpers and the
        /// natural-key lookups all open their connections through it, so it must exist before
        /// InsertApInvoicesAsync runs.
        /// </summary>
        public ViewpointDatabaseMutator dbMutator { get; set; }
        /// <summary>
        /// Built in both constructors from the base class's Log and JobId. Key storage, error
        /// reporting and the generic object-processor fetch all delegate to it.
        /// </summary>
        internal SelrotixDownloadClient Client { get; }
        /// <summary>
        /// Shortcut to the client's key manager, which GetFromObjectProcessor reads to skip
        /// invoices that already have stored keys.
        /// </summary>
        internal KeyManager KeyManager => Client.KeyManager;
        /// <summary>
        /// Collects every invoice that hit a PO line in use, across all companies and batches of
        /// one run. It is read once, at the end of InsertApInvoicesAsync, to decide whether support
        /// is emailed.
        /// </summary>
        private readonly List<ApInvoiceVp> _poLineInUseInvoices = new List<ApInvoiceVp>();

        /// <summary>
        /// Composition entry point: each parameter is matched by its named contract. The base
        /// constructor runs before this body, so Log and JobId are already available when the
        /// client is built.
        /// </summary>
        [ImportingConstructor]
        public ViewpointApInvoiceDownloadRunner([Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("systemConfiguration")] SystemConfiguration systemConfiguration, [Import("jobId")] Guid jobId)
        : base(serviceConfiguration, systemConfiguration, jobId)
        {
            Org = OrganizationContext.GetOrganization();
            ApiCommunicator = apiCommunicator;
            Client = new SelrotixDownloadClient(Log, apiCommunicator, Org, JobId);
        }

        /// <summary>
        /// Alternate entry point for hosting through a job context. It sets up the same three
        /// members as the importing constructor.
        /// </summary>
        public ViewpointApInvoiceDownloadRunner(IServiceJobContext jobContext,
                                            IPriviNiaApiCommunicator apiCommunicator,
                                            CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            Org = OrganizationContext.GetOrganization();
            ApiCommunicator = apiCommunicator;
            Client = new SelrotixDownloadClient(Log, apiCommunicator, Org, JobId);
        }

        /// <summary>
        /// The order of steps is fixed. GetUploadConfig fills _connectionString, SetProps then
        /// builds dbMutator from it, and only after that do the null check and the download run.
        /// With DownloadApInvoices off, nothing else happens, and attachments are skipped too
        /// because they are handled inside InsertApInvoicesAsync.
        /// </summary>
        public override async Task RunAsync()
        {
            LogContext context = new LogContext
            {
                jobid = JobId.ToString()
            };
            Log.Debug("Running ViewPoint ApInvoice download service.");

            ICompanyConfig uploadConfig = await GetUploadConfig();
            // Placed after GetUploadConfig because the mutator reads _connectionString, which that
            // call sets.
            SetProps(context);
            // uploadConfig is SystemConfig.GroupConfigs, so a system config without group settings
            // ends the run here.
            if (uploadConfig == null)
            {
                throw new InvalidOperationException(
                     "Couldn't locate a valid  for this organization - need this for company information!");
            }

            if (Config.DownloadApInvoices)
            {
                var dbReader = GetDbReader(uploadConfig);
                await InsertApInvoicesAsync(context, dbReader);
            }
        }

        /// <summary>
        /// Throws when there is no system config, or when the connection settings fail
        /// IsValidConnectionString. On success it stores the full connection string in
        /// _connectionString as a side effect and returns the group configs.
        /// </summary>
        public async Task<ICompanyConfig> GetUploadConfig()
        {
            if (SystemConfig == null)
                throw new InvalidOperationException("No System Config was found and therefor a connection to Vista cannot be established. Please review the system configuration in the Velrilin Admin Portal.");
            // Both the GroupConfigs and the ConnectionConfig could contain Viewpoint Licensing info.
            // the GroupConfigs are set BEFORE the connection config. As a result, if you are looking to push config from Velrilin Admin Portal, set some licensing values
            // on the GroupConfigs collection and leave it off of the connection config.
            ICompanyConfig uploadConfig = SystemConfig?.GroupConfigs;
            if (SystemConfig.ConnectionConfig.IsValidConnectionString())
            {
                _connectionString = SystemConfig.ConnectionConfig.GetFullConnectionString();
            }
            else
            {
                throw new MissingFieldException("System Config connection string details are not valid.");
            }
            return uploadConfig;
        }

        /// <summary>
        /// Chooses the reader's company settings by which of GroupConfigs and ConnectionConfig are
        /// present. When both are present, the group configs are used. When only the connection is
        /// present, the caller's uploadConfig is used. Any case without a connection config throws,
        /// with a more specific message when group configs exist.
        /// </summary>
        public ViewpointDatabaseReader GetDbReader(ICompanyConfig uploadConfig)
        {
            // in the newer distributed deploy model, we can trust the group config licensing
            // but until all code is moved over to that format, need to provide for the legacy model
            if (SystemConfig?.GroupConfigs != null && SystemConfig?.ConnectionConfig != null)
            {
                Log.DebugFormat("Using VP Connection: {0}/{1}", SystemConfig.ConnectionConfig.Server, SystemConfig.ConnectionConfig.Database);
                return new ViewpointDatabaseReader(SystemConfig.GroupConfigs, SystemConfig.ConnectionConfig.GetFullConnectionString(), Org.Id, Log);
            }
            if (SystemConfig?.GroupConfigs == null && SystemConfig?.ConnectionConfig != null)
            {
                return new ViewpointDatabaseReader(
                        uploadConfig, SystemConfig.ConnectionConfig.GetFullConnectionString(), Org.Id, Log);
            }

            if (SystemConfig?.GroupConfigs != null && SystemConfig?.ConnectionConfig == null)
                throw new InvalidOperationException("No Connection information was found in the System Config. Please review the system configuration in the Velrilin Admin Portal.");

            throw new InvalidOperationException("Failed to establish connection to the Vista Database. Please review the system configuration in the Velrilin Admin Portal.");
        }

        /// <summary>
        /// Creates a fresh mutator from _connectionString and the given log context on every call,
        /// so it must follow GetUploadConfig.
        /// </summary>
        public void SetProps(LogContext logContext)
        {
            dbMutator = new ViewpointDatabaseMutator(_connectionString, Log, logContext);
        }

        /// <summary>
        /// For each company the reader returns, fetches invoices without stored keys, keeps the
        /// approved ones, groups them, and inserts each group as one or two batches. Batch totals
        /// and failures go into a single email detail that covers the whole run. Attachments, the
        /// notification email and the support alert come after the company loop, so each runs once
        /// per call.
        /// </summary>
        private async Task InsertApInvoicesAsync(LogContext context, ViewpointDatabaseReader dbReader)
        {
            var hqCoRecord = dbReader.GetCompanyGroupConfigurations();
            // ExtractionDate is local time formatted MM/dd/yyyy. This one detail object is shared
            // by every company and batch in the run.
            var emailNotification = new ApTransactionEmailDetail()
            {
                ExtractionDate = DateTime.Now.ToString("MM/dd/yyyy"),
                OrganizationId = OrganizationId,
                OrganizationName = Org.OrganizationName
            };
            foreach (var companyConfig in hqCoRecord)
            {
                // The grouping key is the first day of the invoice's BatchMonth, or of its
                // InvoiceDate when BatchMonth is null, together with BatchGroup. For example, two
                // approved invoices with no BatchMonth, dated the 3rd and the 28th of the same
                // month and sharing a BatchGroup, form one group keyed to the 1st of that month. A
                // third invoice with another BatchGroup gets its own group and batch. Unapproved
                // invoices are dropped here and never appear as failures.
                var validInvoicesGroupedByBatchMonthAndBatchGroup =
                    (await GetFromObjectProcessor(companyConfig.HQCo))
                    .ToArray()
                    .Where(i => i.Approved)
                    .GroupBy(s => new {BatchMonth = new DateTime((s.BatchMonth ?? s.InvoiceDate).Year, (s.BatchMonth ?? s.InvoiceDate).Month, 1), BatchGroup = s.BatchGroup});

                foreach (var batch in validInvoicesGroupedByBatchMonthAndBatchGroup)
                {
                    // batchMonth may be moved forward below. Everything after this point uses the
                    // adjusted value, while batch.Key keeps the original month.
                    var batchMonth = batch.Key.BatchMonth;
                    var couldNotInsert = new List<ApInvoiceVp>();
                    // Reads the company's last closed AP month from bGLCO on a connection taken
                    // from the mutator. A null result, from no row or a null value, makes the
                    // comparison below false, so the batch month is kept.
                    var lastMonthClosedDeadline = dbMutator.GetOpenConnection().QueryThenClose(cn =>
                        cn.ExecuteScalar<DateTime?>(
                            "SELECT LastMthAPClsd FROM bGLCO WHERE GLCo = @company",
                            new { company = companyConfig.HQCo })
                        );
                    // if the batch month is closed, move it to the next month -
                    // but record that we did so in the emailed trx file
                    if (lastMonthClosedDeadline >= batchMonth)
                    {
                        // The new month is counted from the closed month, not from the batch
                        // month. Example: if the last closed month is month M and the batch is
                        // keyed to month M-2, the batch moves to month M+1.
                        var nextBatchMonth = lastMonthClosedDeadline.Value.AddMonths(1);
                        Log.Info(
                            $"Selected batch month {batchMonth:M/yyyy} is closed - batch will be added to the {nextBatchMonth:M/yyyy} accounting period.");
                        batchMonth = nextBatchMonth;
                    }

                    // Runs once per group, before the inserter and writer are created, so every
                    // invoice in the group has gone through it before any insert.
                    dbMutator.SetApInvoiceVendorAndJobFromNaturalKeys(batch, companyConfig);

                    // One open connection serves every transaction for this group: the validated
                    // batch, its optional posting, and the remainder batch.
                    using (var conn = dbMutator.GetOpenConnection())
                    {
                        // The two string arguments are passed through unchanged. The same inserter
                        // creates both batches when a group is split.
                        var batchInserter = new BatchInserter<ApInvoiceVp>(Log, companyConfig,
                            "AP Entry", "APHB");
                        // The writer is bound to the adjusted batchMonth, so every invoice row in
                        // this group goes into that month whatever its own dates are.
                        var apWriter = new ApInvoiceRecordWriter(Log, companyConfig, _connectionString, dbMutator, batchMonth);

                        // With validation on, a group can produce two batches: one for invoices
                        // that passed bspAPHBVal after being inserted, and one for the rest, left
                        // for remediation. With validation off, the whole group goes into a single
                        // batch, which the email lists as an invalid batch.
                        if (Config.ApplyValidationLogic)
                        {
                            // This pre-validator determines if there are any batches that contain Po lines that are too long. If so, the batch will be
                            // inserted but in an open state so the user can remedy the errors before posting in Vista.
                            var preValidator = new ApInvoicePreValidator(Log);
                            // There are three outcomes. validInvoices are tried in the validated
                            // batch, remainingInvoices go straight to the remediation batch, and
                            // invalidInvoices are never inserted and become this group's failure
                            // list. remainingInvoices must accept Add, because invoices that fail
                            // the validated pass are appended to it.
                            var (validInvoices, remainingInvoices, invalidInvoices) = preValidator.ValidateInvoices(batch);
                            couldNotInsert = invalidInvoices;
                            if (validInvoices.Any())
                            {
                                var validatedBatchKeys = new List<KeyIdContainer>();
                                var validatedErrors = new List<DownloadErrorParameters>();
                                // Declared outside the transaction block so the auto-post step,
                                // which runs after the commit, can address the same batch.
                                int validatedBatchId;
                                using (var trans = conn.BeginTransaction())
                                {
                                    // InsertNewBatch returns the batch id. The savepoint taken
                                    // right after it lets a failure on the first invoice roll back
                                    // to a state that still holds the empty batch.
                                    validatedBatchId = batchInserter.InsertNewBatch(batchMonth, trans);
                                    var lastSave = "BatchInsert";
                                    trans.Save(lastSave);
                                    // This is the starting sequence for the first invoice. It
                                    // advances only on success, so the sequence of a rolled-back
                                    // invoice is reused by the next one.
                                    var validatedBatchSeq = batchInserter.GetNextSequenceNumber(validatedBatchId, batchMonth, trans);

                                    // create batches without po issues
                                    foreach (var invoice in validInvoices)
                                    {
                                        // isValid stays false when the insert itself fails, so
                                        // insert failures and validation failures both take the
                                        // remediation path.
                                        bool isValid = false;
                                        (bool status, KeyIdContainer keyContainer) = await ProcessInvoice(apWriter, invoice, validatedBatchId, validatedBatchSeq, trans);
                                        if (status)
                                        {
                                            // Validation runs over the batch after each single
                                            // insert. The batch is then reset to open so the next
                                            // invoice can still be added.
                                            isValid = await ValidateInvoiceAndResetBatch(batchInserter, invoice, validatedBatchId, batchMonth, trans);
                                        }
                                        // On success the sequence advances and a new savepoint
                                        // named after it becomes the rollback point, so later
                                        // failures keep this invoice. Example: starting at
                                        // sequence 1, two successes leave the savepoint at Inv3,
                                        // and the next invoice is written with sequence 3.
                                        if (isValid)
                                        {
                                            // the call to "ValidateBatch" happens immediately after inserting an Ap Record - prior to exiting the function.
                                            // As a result of this, we can be sure that the batch validated beyond python checks
                                            validatedBatchSeq++;
                                            validatedBatchKeys.Add(keyContainer);
                                            lastSave = $"Inv{validatedBatchSeq}";
                                            trans.Save(lastSave);
                                        }
                                        else
                                        {
                                            // The invoice is queued for the remediation batch.
                                            // Rolling back to the last savepoint first removes its
                                            // rows from this batch, and the savepoint is then set
                                            // again under the same name for the next failure.
                                            remainingInvoices.Add(invoice);
                                            // If it didn't pass here, then we further move the invoice to the collection that needs to be batched separately.
                                            trans.Rollback(lastSave);
                                            trans.Save(lastSave);
                                            // The error is reported with the invoice's current
                                            // Download flag, even though the invoice still gets
                                            // another attempt in the remediation batch.
                                            validatedErrors.Add(new DownloadErrorParameters()
                                            {
                                                ExceptionText = invoice.DownloadExceptionText,
                                                ErrorMessage = "Invoice Was Inserted Into A Batch For Remediation. Errors are here so you can help the customers more easily ;)",
                                                ServiceDbId = invoice.ServiceDbId,
                                                ShouldDownload = invoice.Download
                                            });
                                        }
                                    }
                                    // Errors are sent before the commit decision, so they are
                                    // reported even when no invoice succeeded.
                                    if (validatedErrors.Any())
                                    {
                                        await SetErrors(validatedErrors.ToArray());
                                    }
                                    // If no invoice succeeded, the transaction is disposed without
                                    // Commit and the batch header is never committed. Otherwise
                                    // the in-use status is cleared in the same transaction and
                                    // committed. Only after that are keys reported and the batch
                                    // summary read on a separate connection, so both reflect
                                    // committed rows.
                                    if (validatedBatchKeys.Any())
                                    {
                                        batchInserter.ClearBatchInUseByStatus(batchMonth, validatedBatchId, trans);
                                        trans.Commit();
                                        await ProcessKeys(validatedBatchKeys);
                                        var validBatch = GetApTransactionBatchDetailsForEmail(companyConfig.HQCo, validatedBatchId, batchMonth);
                                        emailNotification.HasValidInvoiceBatch = true;
                                        emailNotification.ValidBatches.Add(validBatch);
                                    }
                                }
                                // Posting needs AutoPostApInvoiceBatch to be true (null counts as
                                // false) and at least one committed invoice. Validation and
                                // posting run in a new transaction. An exception here propagates
                                // out of the run, but the batch committed above stays in place,
                                // unposted.
                                if (Config.AutoPostApInvoiceBatch.GetValueOrDefault() && validatedBatchKeys.Any())
                                {
                                    using (var trans = conn.BeginTransaction())
                                    {
                                        await batchInserter.ValidateBatchAsync("bspAPHBVal", batchMonth, validatedBatchId, trans);
                                        await batchInserter.PostBatchAsync("bspAPHBPost", batchMonth, validatedBatchId, trans);
                                        trans.Commit();
                                    }
                                }

                            }
                            // Holds the pre-validator's leftovers plus any invoice that failed
                            // validation above. These are inserted without the per-invoice
                            // validation step.
                            if (remainingInvoices.Any())
                            {
                                var validatedBatchKeys = new List<KeyIdContainer>();
                                var validatedErrors = new List<DownloadErrorParameters>();
                                using (var trans = conn.BeginTransaction())
                                {
                                    // In this block the roles are swapped. validatedBatchSeq holds
                                    // the batch id from InsertNewBatch, and validatedBatchId holds
                                    // the running sequence. ProcessInvoice still receives them in
                                    // batch-id, sequence order.
                                    var validatedBatchSeq = batchInserter.InsertNewBatch(batchMonth, trans);
                                    var lastSave = "BatchInsert";
                                    trans.Save(lastSave);
                                    var validatedBatchId = batchInserter.GetNextSequenceNumber(validatedBatchSeq, batchMonth, trans);

                                    foreach (var invoice in remainingInvoices)
                                    {
                                        (bool status, KeyIdContainer keyContainer) = await ProcessInvoice(apWriter, invoice, validatedBatchSeq, validatedBatchId, trans);
                                        // A failure here is final for this run. The invoice is
                                        // rolled back to the last savepoint, added to
                                        // couldNotInsert, and reported as failed.
                                        if (status)
                                        {
                                            // The call to "ValidateBatch" happens immediately after inserting an Ap Invoice record. So we can be confident
                                            // that when "ProcessInvoice(...)" returns a successful result, we have an inserted and validated batch.
                                            validatedBatchId++;
                                            validatedBatchKeys.Add(keyContainer);
                                            // The savepoint name uses the running sequence held in
                                            // validatedBatchId, so each name stays unique within
                                            // the transaction.
                                            lastSave = $"Inv{validatedBatchId}";
                                            trans.Save(lastSave);
                                        }
                                        else
                                        {
                                            trans.Rollback(lastSave);
                                            trans.Save(lastSave);
                                            couldNotInsert.Add(invoice);
                                            validatedErrors.Add(new DownloadErrorParameters()
                                            {
                                                ExceptionText = invoice.DownloadExceptionText,
                                                ErrorMessage = "Invoice Failed Completely :( ...",
                                                ServiceDbId = invoice.ServiceDbId,
                                                ShouldDownload = invoice.Download
                                            });
                                        }
                                    }
                                    if (validatedErrors.Any())
                                    {
                                        await SetErrors(validatedErrors.ToArray());
                                    }
                                    // The same commit rules apply as for the validated batch. A
                                    // committed remediation batch is listed under InvalidBatches
                                    // in the email.
                                    if (validatedBatchKeys.Any())
                                    {
                                        batchInserter.ClearBatchInUseByStatus(batchMonth, validatedBatchSeq, trans);
                                        trans.Commit();
                                        await ProcessKeys(validatedBatchKeys);
                                        var validBatch = GetApTransactionBatchDetailsForEmail(companyConfig.HQCo, validatedBatchSeq, batchMonth);
                                        emailNotification.HasInvalidInvoiceBatch = true;
                                        emailNotification.InvalidBatches.Add(validBatch);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without validation, every invoice in the group goes into one batch
                            // in order. Successes stay behind savepoints, and failures are rolled
                            // back alone, added to couldNotInsert, and reported.
                            var validatedBatchKeys = new List<KeyIdContainer>();
                            var validatedErrors = new List<DownloadErrorParameters>();
                            using (var trans = conn.BeginTransaction())
                            {
                                var validatedBatchId = batchInserter.InsertNewBatch(batchMonth, trans);
                                var lastSave = "BatchInsert";
                                trans.Save(lastSave);
                                var validatedBatchSeq = batchInserter.GetNextSequenceNumber(validatedBatchId, batchMonth, trans);

                                foreach (var invoice in batch)
                                {
                                    (bool status, KeyIdContainer keyContainer) = await ProcessInvoice(apWriter, invoice, validatedBatchId, validatedBatchSeq, trans);
                                    if (status)
                                    {
                                        // The call to "ValidateBatch" happens immediately after inserting an Ap Invoice record. So we can be confident
                                        // that when "ProcessInvoice(...)" returns a successful result, we have an inserted and validated batch.
                                        validatedBatchSeq++;
                                        validatedBatchKeys.Add(keyContainer);
                                        lastSave = $"Inv{validatedBatchSeq}";
                                        trans.Save(lastSave);
                                    }
                                    else
                                    {
                                        trans.Rollback(lastSave);
                                        trans.Save(lastSave);
                                        couldNotInsert.Add(invoice);
                                        validatedErrors.Add(new DownloadErrorParameters()
                                        {
                                            ExceptionText = invoice.DownloadExceptionText,
                                            ErrorMessage = "Invoice Failed Completely :( ...",
                                            ServiceDbId = invoice.ServiceDbId,
                                            ShouldDownload = invoice.Download
                                        });
                                    }
                                }
                                if (validatedErrors.Any())
                                {
                                    await SetErrors(validatedErrors.ToArray());
                                }
                                if (validatedBatchKeys.Any())
                                {
                                    batchInserter.ClearBatchInUseByStatus(batchMonth, validatedBatchId, trans);
                                    trans.Commit();
                                    await ProcessKeys(validatedBatchKeys);
                                    var validBatch = GetApTransactionBatchDetailsForEmail(companyConfig.HQCo, validatedBatchId, batchMonth);
                                    // This batch is flagged and listed as an invalid batch in the
                                    // email, even though no validation ran on it.
                                    emailNotification.HasInvalidInvoiceBatch = true;
                                    emailNotification.InvalidBatches.Add(validBatch);
                                }
                            }
                        }
                    }

                    // The null check matters because, with validation on, the list is the
                    // pre-validator's invalidInvoices instance. Reporting happens per group, so a
                    // run with several groups logs a separate total for each one.
                    if (couldNotInsert?.Any() ?? false)
                    {
                        Log.Error($"A total of {couldNotInsert.Count} invoices could not be downloaded due to fatal errors. The specific invoices and their errors are listed subsequently.");
                        foreach (var invoice in couldNotInsert)
                        {
                            // The stored error message and the exception text are joined, with a
                            // null part treated as empty.
                            var invoiceAggregateErrorMessage = (invoice.DownloadErrorMessage ?? "") + (invoice.DownloadExceptionText ?? "");
                            Log.Error($"{invoice.InvoiceNumber} - {invoiceAggregateErrorMessage}");
                            emailNotification.HasFailedInvoices = true;
                            // InvBatchMonth comes from the invoice's InvoiceDate, not from the
                            // batch month actually used. InvTotal sums the lines' TotalCost in
                            // fixed-point format under the current culture. Example: lines of 10.5
                            // and 4.25 give "14.75" in a culture with two decimals and a dot
                            // separator.
                            emailNotification.FailedInvoices.Add(new FailedInvoiceDetail()
                            {
                                Company = companyConfig.HQCo,
                                InvNumber = invoice.InvoiceNumber,
                                InvBatchMonth = invoice.InvoiceDate.ToString("MM/dd/yyyy"),
                                InvTotal = invoice.ApInvoiceLines.Sum(y => y.TotalCost).ToString("F"),
                                InvLineCount = invoice.ApInvoiceLines.Count()
                            });
                        }
                    }
                }
            }
            // Attachments are fetched repeatedly. Each pass handles what the endpoint returns,
            // then fetches again. The loop ends when the endpoint returns nothing, or when the
            // highest ServiceDbId in the new set equals the previous pass's, which stops the same
            // set being handled again. Example: a pass whose highest id is 50, followed by a fetch
            // whose highest id is still 50, ends the loop.
            if (Config.DownloadApInvoiceAttachments)
            {
                Log.Debug("Begin inserting AP Invoice Attachments");
                var hqAtts = (await this.GetFromObjectProcessor<HQAttachment>("GetApInvoiceHQAttachments")).ToList();
                int serviceDbIdRecordLimit = 0;
                while (hqAtts.Count > 0 && serviceDbIdRecordLimit != hqAtts.Max(s => s.ServiceDbId))
                {
                    if (hqAtts.Any())
                    {
                        // Re-pointing must come before AddHqAttachments, which uses the updated
                        // RelatedTableKeyId, TableName, FormName and KeyIds.
                        VerifyInvoiceBatchRecordOrReAssignToNonBatch(hqAtts);
                        await AddHqAttachments(hqAtts);
                    }
                    serviceDbIdRecordLimit = hqAtts.Max(m => m.ServiceDbId);
                    hqAtts = (await this.GetFromObjectProcessor<HQAttachment>("GetApInvoiceHQAttachments")).ToList();
                }
            }

            // Send email notification of invalid invoices
            if (Config.EmailsToNotify != null && (emailNotification.HasFailedInvoices || emailNotification.HasInvalidInvoiceBatch || emailNotification.HasValidInvoiceBatch))
            {
                await SendReviewerEmailAsync(Config.EmailsToNotify, emailNotification);
            }

            // Alert support if invoice PO line was in use for further information for further research
            if (_poLineInUseInvoices.Any())
            {
                // Only invoices whose Download ended up false are reported. Those still flagged
                // true are left out of the support email.
                var poLinesInUseOtherInvoices = _poLineInUseInvoices
                    .Where(invoice => invoice.Download is false) // If download is true, PO line was in use in batch, but this instance of code could still insert
                    .ToList();

                if (poLinesInUseOtherInvoices.Any())
                {
                    Log.Info("Sending summary email to support for invoices that need attention");
                    await SendPoLinesInUseEmailAsync(poLinesInUseOtherInvoices);
                }
            }
        }

        /// <summary>
        /// Sends a fixed template with the given object as its parameters. Any exception, including
        /// the one EnsureSuccessStatusCode throws for a non-success status, is caught and logged
        /// once per recipient and is not rethrown.
        /// </summary>
        private async Task SendReviewerEmailAsync(
            IEnumerable<string> emails, object customTemplateData = null)
        {
            try
            {
                var results = await ApiCommunicator.SendEmailAsync(new SendEmailRequest
                {
                    EmailAddresses = emails,
                    TemplateId = "d-7b937a2cd53440e0833f542c4fd7491d",
                    TemplateParameters = customTemplateData,
                    Subject = "Invoice Review"
                });
                results.EnsureSuccessStatusCode();
            }
            catch (Exception objException)
            {
                foreach (string email in emails)
                    Log.Error("Error Sending Ap Transaction Summary Email to: " + email + ".", objException);
            }
        }


        /// <summary>
        /// Builds a list of invoice numbers and ServiceDbIds and sends it to SupportEmail only. A
        /// send failure is logged, not rethrown.
        /// </summary>
        private async Task SendPoLinesInUseEmailAsync(List<ApInvoiceVp> invoices)
        {
            InvoicesUnableToInsertSummary invoiceSummary = new InvoicesUnableToInsertSummary { OrganizationName = Org.OrganizationName, OrganizationId = OrganizationId };
            foreach (var invoice in invoices)
            {
                invoiceSummary.Invoices.Add(new UnableToInsertInvoiceRecord { Number = invoice.InvoiceNumber, ServiceDbId = invoice.ServiceDbId });
            }

            try
            {
                var results = await ApiCommunicator.SendEmailAsync(new SendEmailRequest
                {
                    EmailAddresses = new[] { SupportEmail },
                    TemplateId = "d-8e660a0972724efc99a6323da9151620",
                    TemplateParameters = invoiceSummary,
                    Subject = "Invoice Review"
                });
                results.EnsureSuccessStatusCode();
            }
            catch (Exception objException)
            {
                Log.Error("Error Sending Ap Transaction Summary Email to: support@vendor.example.", objException);
            }
        }
        /// <summary>
        /// Returns true only for an invoice created within the last five days (in UTC) that has no
        /// KeyId. Example: an invoice created six days ago gives false; one created two days ago
        /// with no KeyId gives true.
        /// </summary>
        private static bool ShouldBeRetried(ApInvoiceVp apInvoice)
        {
            if (apInvoice.CreatedUtc.AddDays(5) < DateTime.UtcNow)
            {
                return false;
            }
            if (apInvoice.KeyId != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs bspAPHBVal over the whole batch, then resets the batch to open so later inserts are
        /// allowed. Only a BatchInsertException becomes a false result, with its message stored on
        /// the invoice. Any other exception propagates into the caller's loop. Unlike
        /// ProcessInvoice, this method leaves Download unchanged.
        /// </summary>
        private async Task<bool> ValidateInvoiceAndResetBatch(BatchInserter<ApInvoiceVp> batchInserter, ApInvoiceVp invoice, int batchId, DateTime batchMonth, IDbTransaction trans)
        {
            try
            {
                await batchInserter.ValidateBatchAsync("bspAPHBVal", batchMonth, batchId, trans);
                batchInserter.ResetBatchStatusToOpen(batchMonth, batchId, trans);
                return true;
            }
            catch (BatchInsertException ex)
            {
                Log.Error($"Failed to insert ApInvoiceVp with SdbId {invoice.ServiceDbId}.", ex);
                invoice.DownloadExceptionText = ex.Message;
                // This is a standard validation error. Bail out of processing.
                return false;
            }
        }

        /// <summary>
        /// Wraps a single insert. On success it returns the writer's key container; on any
        /// exception it logs, stores the message on the invoice, and returns (false, null). For
        /// PoLineInUseException it also sets Download from ShouldBeRetried and adds the exception's
        /// invoice to _poLineInUseInvoices. The other exceptions set Download to false.
        /// </summary>
        private async Task<(bool status, KeyIdContainer keyContainer)> ProcessInvoice(ApInvoiceRecordWriter apWriter, ApInvoiceVp invoice, int batchId, int seq, IDbTransaction trans)
        {
            try
            {
                KeyIdContainer keyContainer = await apWriter.InsertBatchRecordAsync(invoice, batchId, seq, trans);
                return (true, keyContainer);
            }
            catch (PoLineInUseException ex)
            {
                Log.Error($"Unable to process invoice number {ex.Invoice.InvoiceNumber} (SDB: {ex.Invoice.ServiceDbId}) as one of its PO Line's ({ex.InvoiceLine.PoItemLine}) is open");
                ex.Invoice.DownloadExceptionText = "A PO Line on this invoice is open by another invoice";
                ex.Invoice.Download = ShouldBeRetried(invoice);
                _poLineInUseInvoices.Add(ex.Invoice);
                return (false, null);
            }
            catch (BatchInsertException ex)
            {
                Log.Error($"Failed to insert ApInvoiceVp with SdbId {invoice.ServiceDbId}.", ex);
                invoice.DownloadExceptionText = ex.Message;
                invoice.Download = false;
                // This is a standard validation error. Bail out of processing.
                return (false, null);
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to insert ApInvoiceVp with SdbId {invoice.ServiceDbId}, for unknown reason.", ex);
                invoice.DownloadExceptionText = ex.Message;
                invoice.Download = false;
                // This is a standard validation error. Bail out of processing.
                return (false, null);
            }
        }

        /// <summary>
        /// Returns only invoices that have no locally stored key. For each ServiceDbId, the key
        /// from the last stored entry of type ApInvoiceVp wins; for example, stored keys 100 and
        /// then 105 for ServiceDbId 7 send 105 through SetKey, and invoice 7 is left out. If
        /// ReadKeys yields null, every fetched invoice is returned.
        /// </summary>
        private async Task<IEnumerable<ApInvoiceVp>> GetFromObjectProcessor(int companyId)
        {
            var objects = await ApiCommunicator.GetAsync<IEnumerable<ApInvoiceVp>>($"api/Organization/{Org.Id}/Partners/Selrotix/ApInvoiceVp/GetApInvoicesByCompany/{companyId}");
            var ret = new List<ApInvoiceVp>();
            var existingKeysWithInfo = await KeyManager.ReadKeys();
            var existingKeys = existingKeysWithInfo?
                .Where(k => k.Type == typeof(ApInvoiceVp).Name)
                .GroupBy(k => k.ServiceDbId)
                .Select(k => new { ServiceDbId = k.Key, KeyId = k.Last().KeyId })
                .ToDictionary(d => d.ServiceDbId, d => d.KeyId);

            foreach (var record in objects)
            {
                var sdbId = record.ServiceDbId;
                if (existingKeys?.ContainsKey(sdbId) ?? false)
                {
                    await SetKey(typeof(ApInvoiceVp), sdbId, existingKeys[sdbId]);
                }
                else
                {
                    ret.Add(record);
                }
            }
            return ret;
        }


        /// <summary>
        /// Generic pass-through to the client. Here it is used for the repeated attachment fetch.
        /// </summary>
        public Task<IEnumerable<T>> GetFromObjectProcessor<T>(string objectName)
           where T : class => Client.GetFromObjectProcessor<T>(objectName);

        /// <summary>
        /// Errors are always reported under the ApInvoiceVp type.
        /// </summary>
        private Task SetErrors(DownloadErrorParameters[] downloadErrors) => Client.SetErrors(typeof(ApInvoiceVp), downloadErrors);

        /// <summary>
        /// Reports the keys first. It then casts each non-null container's ParentObject to
        /// ApInvoiceVp and posts all their natural keys in one call; a ParentObject of any other
        /// type throws InvalidCastException. Null containers are still passed to SetKeys.
        /// </summary>
        private async Task ProcessKeys(IList<KeyIdContainer> invoiceKeyContainers)
        {
            await SetKeys(invoiceKeyContainers);

            var invoices = invoiceKeyContainers
                .Where(x => x != null)
                .Select(invoiceKeyContainer => (ApInvoiceVp)invoiceKeyContainer.ParentObject).ToList();
            await SetApInvoiceNaturalKeys(invoices);
        }

        private Task SetKeys(IEnumerable<KeyIdContainer> keyIds) => Client.SetKeys(keyIds);

        /// <summary>
        /// Posts the invoices to this organization's natural-key endpoint. The task is returned,
        /// not awaited, so the caller's await covers the request.
        /// </summary>
        private Task SetApInvoiceNaturalKeys(IEnumerable<ApInvoiceVp> invoices)
        {
            return ApiCommunicator.PostAsync(
                $"api/Organization/{OrganizationId}/Partners/Selrotix/SetApInvoiceNaturalKeys",
                invoices);
        }

        private Task SetKey(Type viewpointType, int serviceDbId, long keyId) => Client.SetKey(viewpointType, serviceDbId, keyId);

        private Task SetKeys(Type viewpointType, Dictionary<int, long> keySets) => Client.SetKeys(viewpointType, keySets);

        /// <summary>
        /// Fetches a ServiceDbId-to-KeyId dictionary from the endpoint named by objectName.
        /// </summary>
        public Task<Dictionary<int, long>> GetKeyDictionaryFromObjectProcessor(string objectName)
        {
            return ApiCommunicator.GetAsync<Dictionary<int, long>>($"api/Organization/{Org.Id}/Partners/Selrotix/{objectName}");
        }
        /// <summary>
        /// This method verifies the invoice batch Record still exists for attachment purposes. 
        /// If the record has been processed, it sets the APTH/APTL KeyID of the related record.
        /// Currently only used for AP Invoices.
        /// </summary>
        private void VerifyInvoiceBatchRecordOrReAssignToNonBatch(List<HQAttachment> apApprovedInvoiceAtts)
        {
            // Line support is read once, on a short-lived connection, and then applied to every
            // attachment. When no attachment settings row exists, the method returns with nothing
            // changed.
            bool canAttachToApLine;
            using (var conn = dbMutator.GetOpenConnection())
            {
                var attManagementOption = GetAttachmentDocManagementOptions(conn);
                if (attManagementOption == null)
                    return;

                canAttachToApLine = attManagementOption.CanAttachToApLine(conn);
            }
            // An exception for one attachment is logged and the loop moves on to the next, so one
            // bad record does not stop the others.
            foreach (var att in apApprovedInvoiceAtts)
            {
                try
                {
                    if (canAttachToApLine)
                    {
                        if (att.RelatedRecordServiceDbId.HasValue && att.ApInvoiceLineVp?.KeyId != null)
                        {
                            // If the bAPLB row still exists, nothing changes. If it is gone, the
                            // posted line's KeyID is looked up in bAPTL by natural key.
                            if (!VerifyInvoiceLineBatchRecord(att.ApInvoiceLineVp.KeyId.Value))
                            {
                                var apInvoiceVp = att.ApInvoiceVp;
                                var apInvoiceLineVp = att.ApInvoiceLineVp;
                                var reAssignedKeyId = GetInvoiceLineKeyIdByNatualKey(apInvoiceVp, apInvoiceLineVp);
                                if (!reAssignedKeyId.HasValue)
                                {
                                    Log.Error($"AP Invoice ServiceDbId : {apInvoiceVp.ServiceDbId} and AP Invoice Line ServiceDbId : {apInvoiceLineVp.ServiceDbId} has been processed and no longer exists in the APLB table, " +
                                            $"an attempt was made to update the KeyId of the record to its related APTL record for the purpose of inserting attachments." +
                                            $"The record could not be found in APTL based on the Natural Key BatchId,BatchMonth,Company,APRef of the APInvoice and APLine value on the APInvoiceLine. " +
                                            $"Please query the APTH and APTL tables, then manually set the natural key of the invoice and corresponding line so attachments can be inserted appropriately. " +
                                            $"UPDATE SelrotixSdb..ApInvoiceLineVps SET APLine = 'APLine Found in APTL' WHERE ServiceDb = {apInvoiceLineVp.ServiceDbId} AND OrganizationId = {OrganizationId} " +
                                            $"UPDATE SelrotixSdb..ApInvoiceVps SET BatchId = 'BatchId Found in APTH', BatchMonth = 'Mth in APTH', ApRef = 'ApRef in APTH' WHERE ServiceDb = {apInvoiceVp.ServiceDbId} AND OrganizationId = {OrganizationId} ");
                                    // The attachment is left as it was, and AddHqAttachments will
                                    // still see its earlier keys.
                                    continue;
                                }
                                // Re-points the attachment to the posted line: the target table
                                // becomes APTL and the line's KeyId is updated, so
                                // AddHqAttachments picks the same key.
                                att.RelatedTableKeyId = reAssignedKeyId;
                                att.TableName = "APTL";
                                att.ApInvoiceLineVp.KeyId = reAssignedKeyId.Value;
                                att.FormName = ApInvoiceLineVp.AttachmentFormName;
                            }
                            // A line that was confirmed or re-pointed skips the header check
                            // below.
                            continue; // AP Invoice Line has been verified
                        }
                    }
                    // Reached when line attachments are unsupported or the line has no KeyId. The
                    // same check runs at header level, against bAPHB and then bAPTH.
                    if (att.RelatedRecordServiceDbId.HasValue && att.ApInvoiceVp.KeyId != null)
                    {
                        if (!VerifyInvoiceBatchRecord(att.ApInvoiceVp.KeyId.Value))
                        {
                            var apInvoiceVp = att.ApInvoiceVp;
                            var reAssignedKeyId = GetInvoiceKeyIdByNatualKey(apInvoiceVp);
                            if (!reAssignedKeyId.HasValue)
                            {
                                Log.Error($"AP Invoice ServiceDbId : {apInvoiceVp.ServiceDbId} has been processed and no longer exists in the APHB table, " +
                                    $"an attempt was made to update the KeyId of the record to its related APTH record for the purpose of inserting attachments." +
                                    $"The record could not be found in APTH based on the Natural Key (BatchId,BatchMonth,Company,APRef). " +
                                    $"Please query the APTH table and manually set the natural key so attachments can be inserted appropriately. " +
                                    $"UPDATE SelrotixSdb..ApInvoiceVps SET BatchId = 'BatchId Found in APTH', BatchMonth = 'Mth in APTH', ApRef = 'ApRef in APTH' WHERE ServiceDb = {apInvoiceVp.ServiceDbId} AND OrganizationId = {OrganizationId} ");
                                continue;
                            }
                            // Re-points the attachment to the posted header in APTH and updates
                            // the invoice's KeyId to match.
                            att.RelatedTableKeyId = reAssignedKeyId;
                            att.TableName = "APTH";
                            att.FormName = ApInvoiceVp.AttachmentFormName;
                            att.ApInvoiceVp.KeyId = reAssignedKeyId.Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"An error occured while verifying Invoice SdbId: {att.ServiceDbId} was present for attachment purposes.", ex);
                }
            }
        }

        /// <summary>
        /// Returns true when any bAPHB row has this KeyID; ExecuteScalar yields null when no row
        /// comes back. It opens a new connection on every call, which means once per attachment
        /// checked.
        /// </summary>
        private bool VerifyInvoiceBatchRecord(long keyId)
        {
            using (var conn = dbMutator.GetOpenConnection())
            {
                return conn.ExecuteScalar("SELECT * FROM bAPHB WHERE KeyID = @keyId", new { keyId }) != null;
            }
        }
        /// <summary>
        /// Does the same existence check against bAPLB for invoice lines.
        /// </summary>
        private bool VerifyInvoiceLineBatchRecord(long keyId)
        {
            using (var conn = dbMutator.GetOpenConnection())
            {
                return conn.ExecuteScalar("SELECT * FROM bAPLB WHERE KeyID = @keyId", new { keyId }) != null;
            }
        }

        /// <summary>
        /// Reads the invoice count and invoice total for one batch from bAPHB. QuerySingle requires
        /// exactly one row, so a batch with no bAPHB rows throws. BatchMonth arrives as text, is
        /// reparsed with DateTime.Parse under the current culture, and is rewritten as MM/dd/yyyy.
        /// </summary>
        private ApTransactionBatchDetail GetApTransactionBatchDetailsForEmail(int company, int batchId, DateTime batchMonth)
        {
            using (var conn = dbMutator.GetOpenConnection())
            {
                var detail = conn.QuerySingle<ApTransactionBatchDetail>(
                    "SELECT CAST(Co AS INT) AS Company, Mth AS BatchMonth, BatchId AS BatchNumber, CAST(SUM(InvTotal) AS NVARCHAR(MAX)) AS InvoiceTotal, " +
                    "COUNT(Co) AS InvoiceCount FROM bAPHB " +
                    " WHERE Co = @company AND Mth = @batchMonth AND BatchId = @batchId GROUP BY Co, Mth, BatchId",
                    new { Company = company, BatchMonth = batchMonth, BatchId = batchId }
                    );
                detail.BatchMonth = DateTime.Parse(detail.BatchMonth).ToString("MM/dd/yyyy");
                return detail;
            }
        }
        /// <summary>
        /// Finds a posted invoice's header KeyID in bAPTH by invoice number, month, company and
        /// batch id. Returns null when nothing matches.
        /// </summary>
        private long? GetInvoiceKeyIdByNatualKey(ApInvoiceVp invoice)
        {
            using (var conn = dbMutator.GetOpenConnection())
            {
                return conn.ExecuteScalar<long?>(
                    "SELECT KeyID FROM bAPTH WHERE APRef = @InvoiceNumber AND Mth = @BatchMonth AND APCo = @Company AND BatchId=@BatchId"
                    , new { invoice.InvoiceNumber, invoice.BatchMonth, invoice.BatchId, invoice.Company });
            }
        }
        /// <summary>
        /// Joins bAPTH to bAPTL on company, month and APTrans, then filters by the header's natural
        /// key and the line number. Returns null when nothing matches.
        /// </summary>
        private long? GetInvoiceLineKeyIdByNatualKey(ApInvoiceVp invoice, ApInvoiceLineVp invoiceLine)
        {
            using (var conn = dbMutator.GetOpenConnection())
            {
                return conn.ExecuteScalar<long?>("SELECT bAPTL.KeyID " +
                    "FROM bAPTH " +
                    "INNER JOIN bAPTL ON " +
                    "bAPTH.APCo = bAPTL.APCo " +
                    "AND bAPTH.Mth = bAPTL.Mth " +
                    "AND bAPTH.APTrans = bAPTL.APTrans " +
                    "WHERE bAPTH.APRef = @InvoiceNumber " +
                    "AND bAPTH.Mth = @BatchMonth " +
                    "AND bAPTH.APCo = @Company " +
                    "AND bAPTH.BatchId= @BatchId " +
                    "AND bAPTL.APLine = @ApLine"
                    , new { invoice.InvoiceNumber, invoice.BatchMonth, invoice.BatchId, invoice.Company, invoiceLine.ApLine });
            }
        }

        /// <summary>
        /// Returns the first settings row from AttachmentDocManagementOptions.SqlQuery, or null
        /// after logging when there is none. Callers treat null as a signal to skip attachment
        /// work.
        /// </summary>
        private AttachmentDocManagementOptions GetAttachmentDocManagementOptions(IDbConnection conn)
        {
            var attSettings = conn.Query<AttachmentDocManagementOptions>(AttachmentDocManagementOptions.SqlQuery, buffered: true).ToList();
            if (!attSettings.Any())
            {
                Log.Error("Attachment Configuration was not found.");
                return null;
            }
            return attSettings.First();
        }

        /// <summary>
        /// Writes downloaded attachments into the target system. It first reads the attachment
        /// settings and prepares either an attachment-database connection string or per-company
        /// directories. It then resolves each attachment's target key and writes files in chunks of
        /// 20 through a temp folder, reporting new attachment keys per chunk.
        /// </summary>
        private async Task AddHqAttachments(IEnumerable<HQAttachment> attachments)
        {
            string targetPath;
            var tempFilePath = "";
            // The month is not zero-padded: a month-3 run gives "3-" followed by the four-digit
            // year.
            var currentMonthAndYear = $"{DateTime.Today.Month}-{DateTime.Today.Year}";
            // The temp folder lives under SqliteDbLocation when that variable is set, otherwise
            // under the common application data folder. The subfolder path uses a backslash
            // separator.
            var tempFileDirectory = Environment.GetEnvironmentVariable("SqliteDbLocation")
                ?? Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            tempFilePath = Path.Combine(tempFileDirectory, $@"Viewpoint\TempAttachments");
            CreateDirectoryIfNotExists(tempFilePath);
            // This connection is opened straight from SystemConfig rather than through dbMutator,
            // and it is used only to read attachment settings and line support.
            using (var conn = new SqlConnection(SystemConfig.ConnectionConfig.GetFullConnectionString()))
            {
                await conn.OpenAsync();
                var attManagementOption = GetAttachmentDocManagementOptions(conn);
                if (attManagementOption == null)
                    return;
                
                var canAttachToApLine = attManagementOption.CanAttachToApLine(conn);
                if (attachments.Any(x => x.ApInvoiceLine_ServiceDbId.HasValue))
                {
                    if (canAttachToApLine)
                    {
                        Log.Info($"There are AP Invoice Line Attachments in this payload and the Viewpoint instance was confirmed to support AP Invoice Line Attachments.");
                    }
                    else
                    {
                        Log.Warn($"There are AP Invoice Line Attachments in this payload, however the Viewpoint instance was determined to be at a version that does not support AP Invoice Line Attachments. Attachments will be moved to the related Ap Invoice for attachment in Viewpoint.");
                    }
                }
                targetPath = attManagementOption.PermanentDirectory;
                var saveToDatabase = attManagementOption.SaveToDatabase;
                var attachmentDbCs = "";

                // In database mode, the attachment database name from SystemConfig takes priority
                // over the one in the settings, and at least one must be non-blank or the method
                // throws. The connection reuses the main server, user and password, with trusted
                // connection turned off.
                if (saveToDatabase)
                {
                    if (string.IsNullOrWhiteSpace(attManagementOption.AttachmentDatabaseName) && string.IsNullOrWhiteSpace(SystemConfig.AttachmentDatabaseName))
                    {
                        throw new AttachmentDatabaseNameException("No Attachment Database Name Configuration was present within Viewpoint itself or the Velrilin Viewpoint System Configuration. Please add the name of this Viewpoint customers AttachmentDb to the System Config.");
                    }
                    attachmentDbCs = new ConnectionString
                    {
                        Database = string.IsNullOrWhiteSpace(SystemConfig.AttachmentDatabaseName) ? attManagementOption.AttachmentDatabaseName : SystemConfig.AttachmentDatabaseName,
                        Password = SystemConfig.ConnectionConfig.Password,
                        Server = SystemConfig.ConnectionConfig.Server,
                        Username = SystemConfig.ConnectionConfig.Username,
                        IsTrustedConnection = false
                    }.GetFullConnectionString();
                }
                else
                {
                    // In file mode, the invoice-form directory under targetPath is pre-created for
                    // each company. The line-form directory is also created when any attachment
                    // has a line id and lines are supported.
                    foreach (var grp in attachments.GroupBy(x => x.Company))
                    {
                        var dir = attManagementOption.SetUpTargetPath(grp.Key, ModuleName, ApInvoiceVp.AttachmentFormName, currentMonthAndYear);
                        CreateDirectoryIfNotExists(Path.Combine(targetPath, dir));
                        if (attachments.Any(x => x.ApInvoiceLine_ServiceDbId.HasValue))
                        {
                            if (canAttachToApLine)
                            {
                                dir = attManagementOption.SetUpTargetPath(grp.Key, ModuleName, ApInvoiceLineVp.AttachmentFormName, currentMonthAndYear);
                                CreateDirectoryIfNotExists(Path.Combine(targetPath, dir));
                            }
                        }
                    }
                }

                // This check runs only after the directory step above.
                if (string.IsNullOrWhiteSpace(targetPath) && !saveToDatabase)
                {
                    Log.Error("Default Attachment Directory was not found.");
                    return;
                }

                var dbCs = SystemConfig.ConnectionConfig.GetFullConnectionString();

                // It is determined who these attachments will get inserted into based on "Natural Keys". 
                // If they need to be adjusted based on a database level migration in Vista, the "Natural Key" should be adjusted here.
                foreach (var att in attachments)
                {
                    // This loop decides where each attachment goes. An attachment that already has
                    // a RelatedTableKeyId, such as one re-pointed earlier, keeps it. Otherwise the
                    // line KeyId is preferred when lines are supported, then the invoice KeyId.
                    // Skipped attachments keep a null key or file id and are filtered out before
                    // writing.
                    if (att.UploadedFileId is null)
                    {
                        Log.Error($"HQAttachment for {att.FormName} with SDBId of {att.ServiceDbId} has no UploadedFile Id to download.");
                        continue;
                    }
                    if (att.RelatedRecordServiceDbId is null && att.RelatedTableKeyId is null)
                    {
                        Log.Error($"HQAttachment for {att.FormName} with SDBId of {att.ServiceDbId} has no Key ID or a ServiceDbId to download.");
                        continue;
                    }
                    if (att.RelatedTableKeyId is null)
                    {
                        var lineMatched = canAttachToApLine && att.ApInvoiceLineVp?.KeyId != null;
                        if (!lineMatched && att.ApInvoiceVp.KeyId is null)
                        {
                            Log.Error($"No KeyId was found for the {att.FormName} by using the ServiceDbId = {att.ServiceDbId}. We can not insert this record until a matching KeyId is found.");
                            continue;
                        }

                        if (!lineMatched)
                        {
                            att.RelatedTableKeyId = att.ApInvoiceVp.KeyId;
                            att.TableName = ApInvoiceVp.AttachmentTableName;
                            att.FormName = ApInvoiceVp.AttachmentFormName;
                        }
                        else 
                        {
                            att.RelatedTableKeyId = att.ApInvoiceLineVp.KeyId;
                            att.TableName = ApInvoiceLineVp.AttachmentTableName;
                            att.FormName = ApInvoiceLineVp.AttachmentFormName;
                        }
                    }
                }

                // The writer is bound to the main database. In database mode, the attachment
                // database connection string is passed on each write.
                var writer = new AttachmentWriter(Log, dbCs);

                // Chunking example: with 45 eligible attachments, passes start at 0, 20 and 40,
                // the last taking 5. minRecord then becomes 60, which exceeds 45, so the loop
                // stops. With no attachments, one pass still runs with an empty subset.
                const int batchLimit = 20;
                int minRecord = 0;
                var attachmentsWithFiles = attachments.Where(x => x.RelatedTableKeyId.HasValue && x.UploadedFileId.HasValue).ToArray();
                do
                {
                    // Skip and Take are lazy, and subset is enumerated twice below. Both
                    // enumerations yield the same elements because attachmentsWithFiles is an
                    // array.
                    var subset = attachmentsWithFiles.Skip(minRecord).Take(batchLimit);
                    var uploadedFileIds = subset.Select(x => x.UploadedFileId.Value).ToArray();
                    var keyIdLookup = new Dictionary<int, long>();

                    try
                    {
                        // Downloads the whole chunk's files and saves each one in the temp folder
                        // under its file id. Any failure skips the whole chunk, with minRecord
                        // advanced first so the do-while moves to the next chunk. That path skips
                        // the per-chunk temp cleanup.
                        var fileStreams = await ApiCommunicator.GetManyUploadedFileStreamsByIdsAsync(uploadedFileIds);

                        foreach ((int fileId, Stream fileStream) in fileStreams)
                        {
                            using (var fs = File.Create(Path.Combine(tempFilePath, fileId.ToString())))
                            {
                                await fileStream.CopyToAsync(fs);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"Error when retrieving attachments from the API.", ex);
                        minRecord = minRecord + batchLimit;
                        continue;
                    }
                    // Get a File Stream for the Attachment
                    foreach (var att in subset)
                    {

                        try
                        {
                            // Reads the temp file named by UploadedFileId. If the API did not
                            // return that file, the read throws and is logged, and this attachment
                            // is skipped.
                            att.File = File.ReadAllBytes(Path.Combine(tempFilePath, $"{att.UploadedFileId}"));
                            if (!att.File.Any())
                            {
                                Log.Error($"No File was returned from the Api Call for the HQAttachment SDBId of {att.ServiceDbId}");
                                continue;
                            }
                            Log.Debug($"Count of attachment bytes {att.File.Length}");
                        }
                        catch (Exception ex)
                        {
                            Log.Error($"Reading temp file for Attachment SdbId : {att.ServiceDbId} resulted in error.", ex);
                            continue;
                        }

                        // Write the Attachment to the Viewpoint File Path
                        try
                        {
                            KeyIdWrapper writerResults;
                            if (saveToDatabase)
                            {
                                writerResults = writer.WriteAttachmentToDatabase(att, attachmentDbCs);
                            }
                            else
                            {
                                // In file mode, the path is built from the company, module, form
                                // name and current month-year, plus the uploaded file's original
                                // name.
                                var attachmentDirectory = Path.Combine(
                                    targetPath,
                                    attManagementOption.SetUpTargetPath(att.Company, ModuleName, att.FormName, currentMonthAndYear));
                                var filePath = Path.Combine(attachmentDirectory, att.OrigFileName);
                                // Rejects names that resolve outside the directory, such as names
                                // with ".." segments or a rooted name, which Path.Combine takes as
                                // it is.
                                if (!IsWithinDirectory(attachmentDirectory, filePath))
                                {
                                    Log.Error($"The file name {att.OrigFileName} of Attachment SdbId : {att.ServiceDbId} does not resolve to a location inside {attachmentDirectory}");
                                    continue;
                                }
                                // An existing file is never overwritten; the attachment is logged
                                // and skipped instead.
                                if (File.Exists(filePath))
                                {
                                    Log.Error($"A file already exists at the location {filePath}");
                                    continue;
                                }
                                writerResults = writer.WriteAttachmentToFileSystem(att, filePath);
                            }

                            if (!writerResults.Status)
                            {
                                Log.Error($"Attachment for object {att.FormName} SdbId {att.RelatedRecordServiceDbId} failed. You may need to attach the file manually.");
                                continue;
                            }

                            // Maps the attachment's ServiceDbId to its new KeyId. A duplicate
                            // ServiceDbId within one chunk throws here and is logged by the catch
                            // below.
                            keyIdLookup.Add(att.ServiceDbId, writerResults.KeyId);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(
                                $"Attachment for object {att.FormName} KeyID {att.RelatedTableKeyId} failed. " +
                                $"You may need to attach the file manually.",
                                ex);
                        }
                    }

                    // Keys are reported per chunk, so attachments written before a later failure
                    // still get their keys recorded.
                    if (keyIdLookup.Any())
                    {
                        await SetKeys(typeof(HQAttachment), keyIdLookup);
                    }

                    // Clears the temp files after each chunk so they do not pile up across chunks.
                    // It runs once more after the loop.
                    RemoveAllFilesFromTempDirectory(tempFilePath);

                    minRecord = minRecord + batchLimit;
                }
                while (attachmentsWithFiles.Count() >= minRecord);
                RemoveAllFilesFromTempDirectory(tempFilePath);
            }
        }

        /// <summary>
        /// A failure on one file is logged, and the remaining files are still deleted.
        /// </summary>
        private void RemoveAllFilesFromTempDirectory(string tempFilePath)
        {
            // Remove all existing files from temp directory
            foreach (string objFile in Directory.GetFiles(tempFilePath))
            {
                try
                {
                    if (File.Exists(objFile)) File.Delete(objFile);
                }
                catch (Exception objException)
                {
                    Log.Error("Error Cleaning up file in Temp Attachment Directory. " + objFile, objException);
                }
            }
        }
        /// <summary>
        /// Normalizes both paths and appends a single separator to the base, so a sibling folder
        /// such as "files2" is not treated as inside "files". The comparison ignores case.
        /// </summary>
        private static bool IsWithinDirectory(string directory, string path)
        {
            var basePath = Path.GetFullPath(directory)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private void CreateDirectoryIfNotExists(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

    }
}
