/*
 * Runs one Viewpoint download. For each kind of record turned on in the configuration, it gets the
 * records that have no stored key from the object processor through Client, writes them into
 * Viewpoint, and sends back their keys and any errors. Simple records go one by one through
 * WriteAsync. Purchase orders, subcontracts and their change orders go through per-company batch
 * writers, usage records and time entries through import batches, and invoices and submittals
 * through the mutator's Insert methods. The mutator and the company list are built lazily from the
 * connection string that RunAsync sets first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Selrotix.DownloadValidators;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using static PriviNia.Partners.Selrotix.ViewpointObjectProcessor;

namespace PriviNia.Partners.Selrotix
{
    public partial class ViewpointDownloadRunner
    {
        /// <summary>
        /// Set at the start of RunAsync. Mutator and Companies read it when they are first built,
        /// so neither may be used before then.
        /// </summary>
        private string _connectionString;
        private HQCoRecord[] _companies;
        /// <summary>
        /// Built anew by each RunAsync. AppendInsertResults adds to it, and its notification is
        /// compiled at the end of the run.
        /// </summary>
        private VpNotificationBuilder _notifier;

        private Organization Org { get; }
        /// <summary>
        /// When this is set before the run, Mutator uses it as it is instead of building one from
        /// the connection string.
        /// </summary>
        public ViewpointDatabaseMutator dbMutator { get; set; }
        internal SelrotixDownloadClient Client { get; }

        [ImportingConstructor]
        public ViewpointDownloadRunner([Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("systemConfiguration")] SystemConfiguration systemConfiguration, [Import("jobId")] Guid jobId)
        : base(serviceConfiguration, systemConfiguration, jobId)
        {
            // Log and JobId come from the base class, whose constructor runs before this body, so
            // both are already set when the client is built.
            Org = OrganizationContext.GetOrganization();
            Client = new SelrotixDownloadClient(Log, apiCommunicator, Org, JobId);
        }

        public ViewpointDownloadRunner(IServiceJobContext jobContext,
                                       IPriviNiaApiCommunicator apiCommunicator,
                                       CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            Org = OrganizationContext.GetOrganization();
            Client = new SelrotixDownloadClient(Log, apiCommunicator, Org, JobId);
        }

        /// <summary>
        /// The mutator connects to Viewpoint when it is built, so it is built when the first record
        /// is to be checked or written.
        /// </summary>
        private ViewpointDatabaseMutator Mutator => dbMutator ?? (dbMutator =
            new ViewpointDatabaseMutator(_connectionString, Log, new LogContext { jobid = JobId.ToString() }));

        /// <summary>The companies of the Viewpoint database, read once when a batch writer first needs one.</summary>
        private HQCoRecord[] Companies => _companies ?? (_companies =
            new ViewpointDatabaseReader(SystemConfig?.GroupConfigs, _connectionString, Org.Id, Log).GetCompanyGroupConfigurations());

        public override async Task RunAsync()
        {
            Log.Debug("Running ViewPoint download service.");
            var logContext = new LogContext { jobid = JobId.ToString() };
            _notifier = new VpNotificationBuilder(Org.Id, ServiceId, Config.NotificationConfig, Log, logContext);
            // A valid connection configuration in the system configuration takes precedence;
            // otherwise the service configuration's connection string is used.
            _connectionString = SystemConfig?.ConnectionConfig?.IsValidConnectionString() ?? false
                ? SystemConfig.ConnectionConfig.GetFullConnectionString()
                : Config.ViewPointDbConnectionString;

            var employees = Config.DownloadPrEmployeeOptions;
            // Each enabled kind is read and written in full before the next one starts, in the
            // order below. The records from GetFromObjectProcessor already exclude those whose
            // keys are stored.
            if (employees?.DownloadPrEmployees ?? false)
                await WriteAsync(await Client.GetFromObjectProcessor<PrEmployee>("GetNewPrEmployees"),
                    m => new PrEmployeeDownloadValidator(m, employees.EnsureSortNameUniqueness));
            if (employees?.UpdatePrEmployees ?? false)
                await WriteAsync((await Client.GetFromObjectProcessor<PrEmployee>("GetPrEmployeesForUpdate")).Where(e => e.KeyId.HasValue),
                    m => new PrEmployeeDownloadValidator(m, employees.EnsureSortNameUniqueness));
            if (employees?.DownloadPrEmployeeDirectDeposits ?? false)
                await WriteAsync(await Client.GetFromObjectProcessor<PrEmployeeDirectDeposit>("GetNewPrEmployeesDirectDeposits"),
                    m => new PrEmployeeDirectDepositDownloadValidator(m));
            if (Config.DownloadVendors)
                await WriteAsync(await Client.GetFromObjectProcessor<Vendor>("GetNewVendors"), m => new VendorDownloadValidator(m));
            if (Config.DownloadCustomers)
                await WriteAsync(await Client.GetFromObjectProcessor<Customer>("GetNewCustomers"));
            if (Config.DownloadMaterialModels)
            {
                await WriteAsync(await Client.GetFromObjectProcessor<MaterialCategory>("GetNewMaterialCategories"));
                await WriteAsync(await Client.GetFromObjectProcessor<Material>("GetNewMaterials"));
            }
            if (Config.DownloadJobs)
            {
                // A job names its contract, so the master contracts go in first.
                await WriteAsync(await Client.GetFromObjectProcessor<MasterContract>("GetNewMasterContracts"), m => new MasterContractDownloadValidator(m));
                await WriteAsync(await Client.GetFromObjectProcessor<Job>("GetNewJobs"), m => new JobDownloadValidator(m));
            }
            if (Config.DownloadJobPhases)
                await WriteAsync(await Client.GetFromObjectProcessor<JobPhase>("GetNewJobPhases"));
            if (Config.DownloadOriginalEstimates)
                await WriteAsync(await Client.GetFromObjectProcessor<JcOriginalEstimate>("GetNewEstimates"));
            if (Config.DownloadContacts)
                await WriteAsync(await Client.GetFromObjectProcessor<Contact>("GetNewContacts"));
            if (Config.DownloadChangeOrders)
                // The mutator inserts change orders only; it has no update of one.
                await WriteAsync((await Client.GetFromObjectProcessor<PendingChangeOrder>("GetNewChangeOrders")).Where(c => !c.KeyId.HasValue));
            if (Config.DownloadPmIssueOptions?.DownloadPmIssues ?? false)
                await WriteAsync(await Client.GetFromObjectProcessor<PmProjectIssue>("GetNewPMIssues"));
            if (Config.DownloadPmDrawingLogOptions?.DownloadPmDrawLogs ?? false)
            {
                await WriteAsync(await Client.GetFromObjectProcessor<PmDrawingLog>("GetNewPMDrawingLogs"));
                await WriteAsync(await Client.GetFromObjectProcessor<PmDrawingLogRevision>("GetNewPMDrawingLogRevisions"));
            }
            if (Config.DownloadRfiOptions?.DownloadPmRfis ?? false)
            {
                await WriteAsync(await Client.GetFromObjectProcessor<PmRequestForInfo>("GetNewPmRfis"));
                await WriteAsync(await Client.GetFromObjectProcessor<PmRfiResponse>("GetNewPmRfiResponse"));
            }
            if (Config.InsuranceOptions?.DownloadVendorInsuranceCoverageSets ?? false)
                await WriteAsync(await Client.GetFromObjectProcessor<VendorInsuranceCoverageSet>("GetNewVendorInsuranceCoverageSets"));
            if (Config.InsuranceOptions?.DownloadVendorInsuranceCoverages ?? false)
                await WriteAsync(await Client.GetFromObjectProcessor<VendorInsuranceCoverage>("GetNewVendorInsuranceCoverages"));

            // Reading Mutator.BatchMonth builds the mutator if needed, so all the writers share
            // it. PurchaseOrderWriter takes the company before the connection string, unlike the
            // other writers.
            if (Config.DownloadPurchaseOrders)
                await WriteBatchesAsync(await Client.GetFromObjectProcessor<PurchaseOrder>("GetNewPurchaseOrders"),
                    company => new PurchaseOrderWriter(Log, company, _connectionString, Mutator, Mutator.BatchMonth));
            if (Config.DownloadSubcontracts)
                await WriteBatchesAsync(await Client.GetFromObjectProcessor<Subcontract>("GetNewSubcontracts"),
                    company => new SubcontractWriter(Log, _connectionString, company, Mutator, Mutator.BatchMonth));
            if (Config.DownloadPurchaseOrderChangeOrders)
                await WriteBatchesAsync(await Client.GetFromObjectProcessor<PurchaseOrderChangeOrder>("GetPurchaseOrderChangeOrders"),
                    company => new PoChangeOrderWriter(Log, _connectionString, company, Mutator, Mutator.BatchMonth));
            if (Config.DownloadSubcontractChangeOrders)
                await WriteBatchesAsync(await Client.GetFromObjectProcessor<SubcontractChangeOrder>("GetSubcontractChangeOrders"),
                    company => new ScChangeOrderWriter(Log, _connectionString, company, Mutator, Mutator.BatchMonth));

            // Usage records are grouped by their job's company. Material and equipment usages both
            // report under JCCB, while time entries below send no notification and prepare no
            // template.
            if (Config.DownloadJobCostMaterialUsageRecords)
                await ImportBatchesAsync(await Client.GetFromObjectProcessor<MaterialUsage>("GetNewMaterialUsages"), u => u.Job.Company,
                    m => new JCCBTemplate(m), (m, batch, template) => m.InsertJCMatBatch(batch, template), m => m.PrepMaterialUsageImportTemplate(),
                    ViewpointBillType.JCCB);
            if (Config.DownloadJobCostEquipmentUsageRecords)
                await ImportBatchesAsync(await Client.GetFromObjectProcessor<EquipmentUsage>("GetNewEquipmentUsages"), u => u.Job.Company,
                    m => new EMBFTemplate(), (m, batch, template) => m.ImportEMUsageBatch(batch, template), m => m.PrepEquipmentUsageImportTemplate(),
                    ViewpointBillType.JCCB);
            if (Config.DownloadTimeEntries)
                await ImportBatchesAsync(await Client.GetFromObjectProcessor<TimeEntry>("GetNewTimeEntries"), t => t.Employee.Company,
                    m => new PRTBTemplate(), (m, batch, template) => m.ImportTimeCardBatch(batch, template));

            // Import runs synchronously. Submittals below are inserted without a notification.
            if (Config.DownloadApInvoicesOptions?.DownloadApInvoices ?? false)
                Import(await Client.GetFromObjectProcessor<ApInvoiceVp>("GetNewApInvoices"), (m, invoices) => m.InsertAPInvoices(invoices), m => m.PrepApImportTemplate(),
                    ViewpointBillType.APUI);
            if (Config.DownloadArInvoices)
                Import(await Client.GetFromObjectProcessor<ArInvoiceVp>("GetNewArInvoices"), (m, invoices) => m.InsertArInvoices(invoices), m => m.PrepArImportTemplate(),
                    ViewpointBillType.ARBH);
            if (Config.DownloadSubmittals)
                Import(await Client.GetFromObjectProcessor<Submittal>("GetNewSubmittals"), (m, submittals) => m.InsertSubmittals(submittals.ToList()));

            // The notification gathers the results appended during this run; nothing is sent when
            // it is null.
            var notification = _notifier.CompileInsertNotification(logContext);
            if (notification != null)
                Client.ApiCommunicator.SendNotification(notification);
        }

        /// <summary>
        /// Each record is checked by the validator, if any; one that fails goes back to the service
        /// through SetDownloadErrors and is not written. The others are inserted, or updated when
        /// they already have a key, and their keys are stored.
        /// </summary>
        private async Task WriteAsync<T>(IEnumerable<T> records, Func<ViewpointDatabaseMutator, IDownloadValidator<T>> validatorOf = null)
            where T : ViewpointRecordBase
        {
            var errors = new List<DownloadErrorParameters>();
            var keys = new Dictionary<int, long>();
            foreach (var record in records)
            {
                // A new validator is built for each record; without validatorOf, every record
                // passes.
                var failures = validatorOf == null ? new ValidationResult[0] : (await validatorOf(Mutator).ValidateAsync(record)).ToArray();
                if (failures.Any())
                {
                    // All the messages of a failing record are joined by newlines. The error code
                    // is taken from the first failure that has one.
                    errors.Add(new DownloadErrorParameters
                    {
                        ErrorMessage = string.Join(Environment.NewLine, failures.Select(f => f.ErrorMessage)),
                        DownloadErrorCode = failures.FirstOrDefault(f => f.ErrorCode != null)?.ErrorCode,
                        ServiceDbId = record.ServiceDbId
                    });
                    continue;
                }

                // Each record gets its own connection and transaction. If Update or Insert throws,
                // the transaction is disposed without a commit, and the exception leaves the
                // method before any keys or errors are sent.
                using (var conn = Mutator.GetOpenConnection())
                using (var trans = conn.BeginTransaction())
                {
                    if (record.KeyId.HasValue)
                        await Mutator.Update(record, record.KeyId.Value, null, trans);
                    // A keyed record keeps its key after the update; an unkeyed record takes the
                    // key that Insert returns. If two records share a ServiceDbId, the later key
                    // is the one kept.
                    keys[record.ServiceDbId] = record.KeyId ?? await Mutator.Insert(record, null, trans);
                    trans.Commit();
                }
            }

            // Errors are sent before keys, and both are sent only after every record has been
            // tried.
            if (errors.Any())
                await Client.SetErrors(typeof(T), errors.ToArray());
            if (keys.Any())
                await Client.SetKeys(typeof(T), keys);
        }

        /// <summary>One batch a company through the record type's batch writer.</summary>
        private async Task WriteBatchesAsync<T>(IEnumerable<T> records, Func<HQCoRecord, BatchInserterBase<T>> writer) where T : ViewpointBaseWithCompany
        {
            // Records are grouped by Company, and each group goes to a writer built for the
            // matching HQCo record; First throws when a company is not among Companies. The
            // writer's result goes to the KeyIdContainer overload of SetKeys, which writes both
            // parent and child keys.
            foreach (var company in records.GroupBy(r => r.Company))
                await Client.SetKeys(await writer(Companies.First(c => c.HQCo == company.Key)).InsertBatchAsync(company));
        }

        /// <summary>
        /// One import batch a company; the keys of the imported records are read back by batch and sequence.
        /// With notifyAs, the results go to the insert notification under that bill type.
        /// </summary>
        private async Task ImportBatchesAsync<T, TTemplate>(IEnumerable<T> records, Func<T, int> company, Func<ViewpointDatabaseMutator, TTemplate> templateOf,
            Func<ViewpointDatabaseMutator, VPBatchelor<T>, TTemplate, VPBatchelor<T>> import, Action<ViewpointDatabaseMutator> prepTemplate = null,
            ViewpointBillType? notifyAs = null)
            where T : ViewpointRecordBase where TTemplate : IVPTemplate
        {
            // The groups are materialized so the template is prepared once, and only when there is
            // at least one record.
            var groups = records.GroupBy(company).ToList();
            if (groups.Any())
                prepTemplate?.Invoke(Mutator);
            foreach (var group in groups)
            {
                // Each company's batch gets a fresh template. The attempted list is kept to
                // compare against the records the import hands back.
                var template = templateOf(Mutator);
                var attempted = group.ToList();
                var batch = import(Mutator, new VPBatchelor<T>(attempted, template, group.Key, Mutator.BatchMonth), template);
                if (notifyAs.HasValue)
                    AppendInsertResults(attempted, batch?.Records, notifyAs.Value, template.recordType);
                // Keys are read back only when the batch returned records, and they are mapped by
                // ServiceDbId; a duplicate ServiceDbId makes ToDictionary throw.
                if (batch?.Records?.Any() ?? false)
                    await Client.SetKeys(typeof(T), Mutator.RetrieveKeyIdForImportedRecords(batch, group.Key).ToDictionary(k => k.Key.ServiceDbId, k => k.Value));
            }
        }

        /// <summary>
        /// One import a company, as the mutator's Insert methods take one company a call. With
        /// notifyAs, the results go to the insert notification under that bill type.
        /// </summary>
        private void Import<T>(IEnumerable<T> records, Func<ViewpointDatabaseMutator, IList<T>, IList<T>> insert, Action<ViewpointDatabaseMutator> prepTemplate = null,
            ViewpointBillType? notifyAs = null)
            where T : ViewpointBaseWithCompany
        {
            // As in ImportBatchesAsync, the template is prepared once, and only when some company
            // has records.
            var groups = records.GroupBy(r => r.Company).ToList();
            if (groups.Any())
                prepTemplate?.Invoke(Mutator);
            foreach (var group in groups)
            {
                var attempted = group.ToList();
                var inserted = insert(Mutator, attempted);
                if (notifyAs.HasValue)
                    AppendInsertResults(attempted, inserted, notifyAs.Value, notifyAs.Value);
            }
        }

        /// <summary>
        /// The inserted records are successes (an invoice by its number, another record by its
        /// ServiceDbId); the others are failures, with the mutator's message when it found one
        /// already in Viewpoint (listed under its import template's type, listedAs).
        /// </summary>
        private void AppendInsertResults<T>(IList<T> attempted, IList<T> inserted, ViewpointBillType billType, ViewpointBillType listedAs)
            where T : ViewpointRecordBase
        {
            // Maps a ServiceDbId to the mutator's message for each record it found already in
            // Viewpoint.
            var preExistant = Mutator.ListPreExistantRecords(listedAs);
            foreach (var record in attempted)
            {
                // An invoice is named by its invoice number and any other record by its
                // ServiceDbId, so a usage record with ServiceDbId 12 is reported as "12".
                var number = (record as ViewpointInvoice)?.InvoiceNumber ?? record.ServiceDbId.ToString();
                // A null inserted list makes every attempted record a failure. Contains matches
                // records by their equality.
                if (inserted?.Contains(record) ?? false)
                    _notifier.AppendInsertResult(number, billType, true);
                else
                    _notifier.AppendInsertResult(preExistant.TryGetValue(record.ServiceDbId, out var message) ? message
                        : $"Error inserting {RecordTypeConverter.GetFriendlyRecordNameFromBillType(listedAs)} {number} into the Viewpoint database", billType, false);
            }
        }
    }
}
