/*
 * Pulls conformed records and invoices from the API, writes them into the target database, and
 * reports each written item back as a Tracking record. RunAsync drives the whole run. SetProps
 * must run first, because it creates dbMutator, notifier and reportPaths, which every later step
 * reads. Each enabled step runs in its own try block, so one failure does not stop the others; a
 * failure only sets a flag that makes RunAsync throw after notifications are sent.
 * SplitVirtualInvoices fills equipJCBillings and matJCBillings, and the job cost insert steps then
 * read them, so it must run before those steps.
 */
using AutoMapper;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Viewpoint.Extensions;
using PriviNia.Partners.Viewpoint.Models;
using Customer = PriviNia.Core.ConformedDbModels.Customer;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;
using LibFileSystem;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Viewpoint
{
    /// <summary>
    /// Pairs the runner name with ViewpointDownloadConfig, which is the same type RunAsync later
    /// reads its configuration as.
    /// </summary>
    [ServiceRunner("Viewpoint Download", typeof(ViewpointDownloadConfig))]
    public class ViewpointDownloadRunner : IServiceRunner
    {
        #region Constructor

        /// <summary>
        /// MEF builds the runner through this constructor and fills each parameter from the export
        /// with the matching contract name. Because these values come from the host rather than
        /// from the runner, the configuration and job ID are fixed for the lifetime of the
        /// instance.
        /// </summary>
        [ImportingConstructor]
        public ViewpointDownloadRunner([Import("fileSystem")] IFileSystem fileSystem,
            [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("jobId")] Guid jobId)
        {
            this.fileSystem = fileSystem;
            this.apiCommunicator = apiCommunicator;
            this._serviceConfiguration = serviceConfiguration;
            this._jobId = jobId;

            // Every entry written by this logger carries the job and organization IDs. The
            // organization is read from the configuration here, so a configuration without an
            // Organization makes construction throw.
            LogContext logContext = new LogContext()
            {
                jobid = _jobId.ToString(),
                OrganizationId = _serviceConfiguration.Organization.Id
            };
            log = new Logger(typeof(ViewpointDownloadRunner), logContext);
        }

        #endregion Constructor

        #region Properties

        private ILogger log { get; }

        /// <summary>
        /// Set in RunAsync from the connector configuration and read only when a PDF is attached,
        /// because attachments go to their own database rather than through dbMutator's connection
        /// string.
        /// </summary>
        private string AttachmentDatabaseConnectionString { get; set; }

        /// <summary>
        /// Read through the configuration on every access instead of being cached, so it always
        /// matches _serviceConfiguration.Organization.
        /// </summary>
        private Organization organization { get { return _serviceConfiguration.Organization; } }

        /// <summary>
        /// Null until SetProps runs. It collects validation failures, insert errors and trackings
        /// over the whole run, and SendNotifications compiles them at the end.
        /// </summary>
        public VpNotificationBuilder notifier { get; set; }

        /// <summary>
        /// Null until SetProps runs. It is built from the VP connection string, and every insert,
        /// template preparation and attachment write goes through it.
        /// </summary>
        public ViewPointDatabaseMutator dbMutator { get; set; }

        #endregion Properties

        #region Class used variables

        /// <summary>
        /// These two data source service IDs are compared with each invoice's
        /// OriginalSourceServiceId. Invoices from these sources can be routed to the approved AP
        /// path and get pay method "E", and invoices from WexServiceId also get their number and
        /// line codes rewritten.
        /// </summary>
        private const int PapercutServiceId = 11;

        private const int WexServiceId = 23;

        private IFileSystem fileSystem;

        private IPriviNiaApiCommunicator apiCommunicator;

        private readonly ServiceConfigurationBase _serviceConfiguration;

        private readonly Guid _jobId;

        /// <summary>
        /// The service id of this instance of the Viewpoint Download Runner
        /// </summary>
        private int viewpointDownloadServiceId;

        /// <summary>
        /// Gets a dictionary which maps service ID to report paths for downloading PDFs
        /// The dictionary gets populated from the ConfigDataSources with given ServiceID as key and ReportPath as the value
        /// </summary>
        private Dictionary<int, string> reportPaths;

        /// <summary>
        /// SplitVirtualInvoices assigns these only when at least one virtual invoice yields records
        /// of that kind; otherwise they stay null, which is why RunAsync checks for null before
        /// inserting them.
        /// </summary>
        internal VPBatchelor<EMBFRecord> equipJCBillings;
        internal VPBatchelor<JCCBRecord> matJCBillings;

        #endregion Class used variables

        #region IServiceRunner.RunAsync()

        /// <summary>
        /// An exception thrown before the first try block, or from the unwrapped
        /// SplitVirtualInvoices call, ends the run at once and skips notifications. Every other
        /// failure is caught, logged and turned into the single exception at the end.
        /// </summary>
        public async Task RunAsync()
        {
            // Rebuilt with the same job and organization values as the constructor's and passed to
            // each step, so that step's log entries carry them.
            LogContext logContext = new LogContext()
            {
                jobid = _jobId.ToString(),
                OrganizationId = _serviceConfiguration.Organization.Id
            };
            log.Debug("Running ViewPoint download service.", null, logContext);
            ViewpointDownloadConfig connectorConfig = _serviceConfiguration.ConfigurationAs<ViewpointDownloadConfig>();
            // Must come before DownloadCostsAndApInvoices, which filters on reportPaths; if this
            // call moved later, that filter would hit a null dictionary and throw.
            SetProps(_serviceConfiguration, connectorConfig, logContext);
            // Stored for AttachDocumentsToImportedRecords, which runs later in InsertNonVirtualAPs
            // and ProcessAttachmentFailures.
            AttachmentDatabaseConnectionString = connectorConfig.AttachmentDatabaseConnectionString;

            // One fetch serves two purposes: finding this organization's upload configuration, and
            // collecting the service IDs of every VP system configuration.
            IList<ServiceConfigurationModel> serviceConfigurations =
                await apiCommunicator.GetServiceConfigurationsAsync();

            // The name match ignores case. More than one matching configuration for the
            // organization makes SingleOrDefault throw, and none gives null, which the next line
            // turns into an exception.
            var vpServiceConfig = serviceConfigurations
               .SingleOrDefault(c => c.ServiceName.Equals("Viewpoint Upload", StringComparison.OrdinalIgnoreCase)
                                     && c.Organization_Id == organization.Id);

            if (vpServiceConfig == null)
                throw new InvalidOperationException("Couldn't locate a Viewpoint Upload config for this organization - need this for company information!");

            // Collects Service_Id from every returned configuration whose SystemName matches, with
            // no organization filter, unlike the lookup above. The array is passed into every
            // mapping and record factory below.
            int[] viewpopriviNiaiceIds = serviceConfigurations.Where(c => c.SystemName.Equals("Viewpoint", StringComparison.OrdinalIgnoreCase))
                .Select(c => c.Service_Id)
                .ToArray();

            var vpCompanyConfig = vpServiceConfig.ConfigurationAs<ViewpointUploadConfig>();
            // Comes from the upload configuration's DefaultCompany and is used as the company for
            // every insert in this run.
            DefaultCompanyId = vpCompanyConfig.DefaultCompany;
            var vpDatabaseReader = new ViewpointDatabaseReader(vpCompanyConfig, connectorConfig.ViewPointDbConnectionString, _serviceConfiguration.Organization.Id, log);

            var vpCompanyGroups = vpDatabaseReader.GetCompanyGroupConfigurations();
            // The default company's group record supplies HQCo for the closed-month query and is
            // passed to every conformed-object upsert.
            var thisCompanyGroup = vpCompanyGroups[DefaultCompanyId];
            // This runner's own service ID. Conformed objects are located in the target database
            // by their tracking with FromServiceId equal to it, and new trackings are posted under
            // it.
            var serviceId = _serviceConfiguration.Service.Id;

            // Returns null rather than an empty list when nothing matches, and every later use of
            // this value checks for null first.
            var virtualAPInvoices = await DownloadCostsAndApInvoices(_serviceConfiguration, logContext);

            //Begin insert methods

            bool invalidRecordFound = false;

            if (connectorConfig.DownloadCustomers)
            {
                try
                {
                    // UpsertFromConformed lets only setup errors reach this catch, such as a
                    // record with no source tracking. Per-record write failures are logged inside
                    // it and do not set the failure flag.
                    await UpsertFromConformed<Customer>(thisCompanyGroup, viewpopriviNiaiceIds);
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Customers.", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            if (connectorConfig.DownloadVendors)
            {
                try
                {
                    await UpsertFromConformed<Vendor>(thisCompanyGroup, viewpopriviNiaiceIds);
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Vendors", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            if (connectorConfig.DownloadMaterialModels)
            {
                try
                {
                    // Material categories are inserted but never updated, and they go in before
                    // models, because each model's Category value below is looked up from the
                    // category's inserted record.
                    await UpsertFromConformed<CategoryModel>(thisCompanyGroup, viewpopriviNiaiceIds, null, true, false, c => c.CategoryType == "Material");

                    // Fetched after the category upsert; the parameter builder below reads each
                    // model's category and its tracking from this list.
                    IList<CategoryModel> conformedCategories = await apiCommunicator.GetConformedObjectsAsync<CategoryModel>();
                    var categories = conformedCategories.Where(c => c.CategoryType == "Material").ToList();

                    // Builds the extra Category column for each material model. It finds the
                    // model's category by conformed ID, takes that category's tracking from this
                    // service as its KeyID, and asks the mutator for the category number. Because
                    // UpsertFromConformed calls this outside its per-item try, a throw here stops
                    // every remaining model and lands in the catch below.
                    Func<ModelModel, Dictionary<string, object>> addParams = model =>
                    {
                        var additionalQueryParamsDictionary = new Dictionary<string, object>();

                        var category = categories.SingleOrDefault(c => c.Id == model.CategoryId);
                        // The null-conditional only guards a missing category. A category with
                        // more than one tracking from this service makes SingleOrDefault throw.
                        var tracking = category?.Trackings
                            .SingleOrDefault(t => t.FromServiceId == serviceId);

                        if (tracking != null)
                        {
                            // ImportedRecordId must be integer text: "42" gives KeyID 42, while
                            // anything non-numeric throws a FormatException and aborts the model
                            // upsert.
                            var categoryNumber = dbMutator.GetMaterialCategoryNumberByKeyId(int.Parse(tracking.ImportedRecordId));
                            if (categoryNumber != null)
                                additionalQueryParamsDictionary.Add("Category", categoryNumber);
                        }

                        // An empty dictionary means no category number was found. The message
                        // tells the two causes apart: either the conformed category is missing, or
                        // it exists but has no target record.
                        if (!additionalQueryParamsDictionary.Any())
                        {
                            if (category == null)
                                throw new InvalidOperationException($"Category not found for model w/ conformed ID {model.Id}.");
                            else
                                throw new InvalidOperationException($"Category number {category.Number} has no matching record in Viewpoint.");
                        }

                        return additionalQueryParamsDictionary;
                    };

                    // Models are both inserted and updated, and only Material models are
                    // processed; each one gets the Category value built above.
                    await UpsertFromConformed<ModelModel>(thisCompanyGroup, viewpopriviNiaiceIds, addParams,
                        true, true, m => m.ModelType == ModelType.Material);
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Vendors", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            if (connectorConfig.DownloadPurchaseOrders)
            {
                try
                {
                    // Models and vendors are loaded so that the writer can resolve the references
                    // on each purchase order line.
                    var models = (await apiCommunicator.GetConformedObjectsAsync<ModelModel>())
                        .Where(c => c.ModelType == ModelType.Material)
                        .ToList();
                    var vendors = await apiCommunicator.GetConformedObjectsAsync<VendorModel>();

                    var purchaseOrders = await apiCommunicator.GetConformedObjectsAsync<PurchaseOrderModel>();

                    // The result pairs each conformed purchase order ID with its new record ID,
                    // and each pair becomes a PurchaseOrder tracking, posted one after another.
                    var invoicesInserted = new PurchaseOrderWriter(DefaultCompanyId, serviceId, viewpopriviNiaiceIds,
                        connectorConfig.ViewPointDbConnectionString, logContext, vendors, models)
                        .InsertPurchaseOrdersInBatches(purchaseOrders);

                    foreach (var invoicePair in invoicesInserted)
                        await UploadTrackingAsync("PurchaseOrder", invoicePair.Key, serviceId, invoicePair.Value.ToString());
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Purchase Orders", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            //separate the non-virtual AP invoices into those inserted as approved invoices and those inserted as unapproved invoices
            if (virtualAPInvoices != null)
            {
                // Both lists start empty. In the final else branch the approved list stays empty,
                // so every non-virtual invoice then takes the unapproved path.
                List<ApInvoice> approvedApInvoices = new List<ApInvoice>();
                List<ApInvoice> apSourceInvoices = new List<ApInvoice>();

                // A missing data source is only logged; its flag then counts as false below.
                var cwData = connectorConfig.DataSources.FirstOrDefault(c => c.ServiceId == PapercutServiceId);
                if(cwData == null)
                {
                    log.Info("Invalid data source service for Papercut.", null, logContext);
                }
                var wexData = connectorConfig.DataSources.FirstOrDefault(c => c.ServiceId == WexServiceId);
                if(wexData == null)
                {
                    log.Info("Invalid data source service for WEX.", null, logContext);
                }
                var autoPostApInvoices = connectorConfig.AutoPostApInvoiceBatch ?? false;
                // Convert.ToBoolean returns false for null, so a missing data source and an unset
                // InsertApprovedApInvoices flag both mean false.
                var apCw = Convert.ToBoolean(cwData?.InsertApprovedApInvoices);
                var apWex = Convert.ToBoolean(wexData?.InsertApprovedApInvoices);
                // For example, with both flags true, an invoice from PapercutServiceId or
                // WexServiceId goes to the approved list and one from any other source goes to
                // apSourceInvoices. In every branch virtual invoices are left out of both lists,
                // because they are handled later by SplitVirtualInvoices.
                if (apCw && apWex)
                {
                    apSourceInvoices = virtualAPInvoices
                        .Where(i => !i.IsVirtual && i.OriginalSourceServiceId != PapercutServiceId && i.OriginalSourceServiceId != WexServiceId)
                        .ToList();

                    approvedApInvoices = virtualAPInvoices
                        .Where(i => !i.IsVirtual && (i.OriginalSourceServiceId == PapercutServiceId || i.OriginalSourceServiceId == WexServiceId))
                        .ToList();
                }
                else if (apCw && !apWex)
                {
                    apSourceInvoices = virtualAPInvoices
                        .Where(i => !i.IsVirtual && i.OriginalSourceServiceId != PapercutServiceId)
                        .ToList();
                    approvedApInvoices = virtualAPInvoices
                        .Where(i => !i.IsVirtual && i.OriginalSourceServiceId == PapercutServiceId)
                        .ToList();
                }
                else if (!apCw && apWex)
                {
                    apSourceInvoices = virtualAPInvoices
                        .Where(i => !i.IsVirtual && i.OriginalSourceServiceId != WexServiceId)
                        .ToList();
                    approvedApInvoices = virtualAPInvoices
                        .Where(i => !i.IsVirtual && i.OriginalSourceServiceId == WexServiceId)
                        .ToList();
                }
                else
                {
                    apSourceInvoices = virtualAPInvoices
                        .Where(i=>!i.IsVirtual)
                        .ToList();
                }


                
                try
                {
                    // Valid and invalid conversions are kept apart so that every validation
                    // message can be reported before the run of approved inserts is stopped.
                    var vpInvoices = new List<ViewpointApInvoice>();
                    var invalidInvoices = new List<ViewpointApInvoice>();

                    foreach (var approvedInvoice in approvedApInvoices)
                    {
                        var vpInvoice = ViewpointApInvoice.CreateFromConformedInvoice(approvedInvoice, connectorConfig, DefaultCompanyId, viewpopriviNiaiceIds);

                        // The invoice number becomes the invoice date as six digits (month, day,
                        // year), a space, and the part of the old number before its first hyphen.
                        // For example, "AB12-7" keeps "AB12", and a number with no hyphen is kept
                        // whole. A null date leaves only the leading space.
                        if (approvedInvoice.OriginalSourceServiceId == WexServiceId)
                        {
                            vpInvoice.Number = $"{vpInvoice.InvoiceDate?.ToString("MMddyy")} {vpInvoice.Number.Split('-')[0]}";
                            // Each line gets fixed codes chosen by what it references: a job
                            // number is checked first, then a work order, and a line with neither
                            // is given a GL account.
                            foreach(ViewpointApInvoiceLine invoiceLine in vpInvoice.InvoiceLines)
                            {
                                if (!string.IsNullOrEmpty(invoiceLine.JobNumber))
                                {
                                    invoiceLine.LineType = "1";
                                    invoiceLine.PayType = 1;
                                    invoiceLine.PhaseNumber = "  1700-   -";
                                    invoiceLine.CostType = 2;
                                    invoiceLine.PhaseGroup = 1;
                                }
                                else if (!string.IsNullOrEmpty(invoiceLine.WorkOrder))
                                {
                                    invoiceLine.LineType = "8";
                                    invoiceLine.PayType = 1;
                                    invoiceLine.CostType = 2;
                                }
                                else
                                {
                                    invoiceLine.LineType = "3";
                                    invoiceLine.PayType = 1;
                                    invoiceLine.GLAccount = " 6011.              ";
                                }
                            }
                        }
                        // The two named sources get pay method "E" and every other source gets
                        // "C". This switch runs after the WEX rewrite, so it applies to both
                        // sources alike.
                        switch (approvedInvoice.OriginalSourceServiceId)
                        {
                            case PapercutServiceId:
                            case WexServiceId:
                                vpInvoice.PayMethod = "E";
                                break;
                            default:
                                vpInvoice.PayMethod = "C";
                                break;
                        }

                        if (!vpInvoice.IsValidApInvoice())
                        {
                            log.Error(vpInvoice.ValidationErrors, null, logContext);
                            invalidInvoices.Add(vpInvoice);
                        }
                        else
                        {
                            vpInvoices.Add(vpInvoice);
                        }
                    }

                    // A single invalid invoice stops all approved inserts. Each message goes to
                    // the notifier, and the throw skips the insert loop and reaches the outer
                    // catch, which sets the failure flag. Unapproved invoices still go ahead
                    // afterwards in their own try.
                    if (invalidInvoices.Any())
                    {
                        foreach (var invalidInvoice in invalidInvoices)
                        {
                            notifier.AppendInsertResult(invalidInvoice.ValidationErrors,
                                ViewpointBillType.APHB, false);
                        }

                        log.Info("All approved AP Invoices downloded from Velrilin: " + JsonConvert.SerializeObject(approvedApInvoices), null, null);
                        throw new Exception("Invalid invoices detected - please fix the validation errors prior to downloading OR attempt to rerun - this may be a transient error that might be fixed with another run.");
                    }
                    else if (approvedApInvoices.Count > 0 && !vpInvoices.Any())
                    {
                        log.Error("No valid approved AP Invoices were received.", null, logContext);
                    }

                    // Each approved invoice is written as its own batch, so one failure affects
                    // only that invoice. The inner catches log and notify but do not set the
                    // failure flag.
                    foreach (var inv in vpInvoices)
                    {
                        // The batch month is the first day of the invoice's month, or of today's
                        // month when the invoice has no date.
                        var batchMonth = new DateTime(inv.InvoiceDate?.Year ?? DateTime.Today.Year, inv.InvoiceDate?.Month ?? DateTime.Today.Month, 1);
                        var viewpointConnection = dbMutator.GetOpenConnection();
                        // Reads the last closed AP month for the company's HQCo. A null result
                        // makes the lifted comparison below false, which leaves the batch month
                        // unchanged.
                        var lastClosedDate = viewpointConnection.QueryThenClose(conn => conn.ExecuteScalar<DateTime?>
                            ("SELECT LastMthAPClsd FROM bGLCO WHERE GLCo = @company",
                            new { company = thisCompanyGroup.HQCo }));
                        // A closed period pushes the batch to the month after the last closed one.
                        // For example, an invoice in month 4 with month 6 already closed goes into
                        // month 7, not month 5.
                        if (lastClosedDate >= batchMonth)
                        {
                            var nextMonth = lastClosedDate.Value.AddMonths(1);
                            log.Info($"Selected batch month {batchMonth:M/yyyy} is closed - batch will be added to the {nextMonth:M/yyyy} accounting period.", null, logContext);
                            batchMonth = nextMonth;
                        }

                        // A new writer is built for each invoice because the batch month, and so
                        // the writer's target period, can differ from one invoice to the next.
                        ApInvoiceWriter writer = new ApInvoiceWriter(log, DefaultCompanyId,
                            connectorConfig.ViewPointDbConnectionString, dbMutator, batchMonth);

                        try
                        {
                            // AutoPostApInvoiceBatch defaults to false when unset, so the batch is
                            // then only inserted and not posted.
                            var invoiceMapping = await writer.InsertBatchAsync(new[] { inv }, autoPostApInvoices);

                            //invoiceMapping is a one-to-one dictionary mapping the inserted invoice's conformed ID to the inserted one's Viewpoint ID
                            log.Info($"Successfully inserted Approved AP Invoice with ID {inv.Id}.", null, logContext);
                            // The mapping is one-to-one, so a successful insert posts exactly one
                            // ApInvoice tracking carrying the new record ID.
                            foreach (var invoicePair in invoiceMapping.ToList())
                                await UploadTrackingAsync("ApInvoice", invoicePair.Key, serviceId, invoicePair.Value.ToString());
                        }
                        catch (MultipleBatchInsertException ex)
                        {
                            // Besides the summary, each wrapped exception is logged against the
                            // invoice the writer failed on.
                            log.Error($"Error inserting Approved AP Invoice {inv.Number} into the Viewpoint database", ex, logContext);

                            foreach (var wrapped in ex.BatchInsertExceptions)
                                log.Error($"Error occurred on invoice {wrapped.Key.Id} - see attached exception.", wrapped.Value, logContext);

                            notifier.AppendInsertResult($"Error inserting Approved AP Invoice {inv.Number} into the Viewpoint database",
                                ViewpointBillType.APHB, false);
                        }
                        catch (BatchInsertException bie)
                        {
                            log.Error($"Error inserting Approved AP Invoice {inv.Number} into the Viewpoint database", bie, logContext);

                            notifier.AppendInsertResult($"Error inserting batch for Approved AP Invoice {inv.Number} into the Viewpoint database",
                                ViewpointBillType.APHB, false);
                        }
                        catch (Exception ex)
                        {
                            log.Error("An error occurred when trying to insert Approved ApInvoices into Viewpoint.", ex, logContext);
                            notifier.AppendInsertResult("An error occurred when trying to insert Approved ApInvoices into Viewpoint.",
                                ViewpointBillType.APHB, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Approved AP Invoice Records", ex, logContext);
                    invalidRecordFound = true;
                }

                try
                {
                    // Runs even when the approved path failed above, because it sits in its own
                    // try.
                    InsertNonVirtualAPs(connectorConfig, apSourceInvoices, logContext, viewpopriviNiaiceIds);
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Unapproved AP Invoice Records", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            try
            {
                // No configuration flag gates this step, so AR invoices are attempted on every
                // run.
                InsertArInvoices(_serviceConfiguration, connectorConfig, logContext, viewpopriviNiaiceIds);
            }
            catch (Exception ex)
            {
                log.Error("Error inserting AR Invoice Records", ex, logContext);
                invalidRecordFound = true;
            }

            if (virtualAPInvoices != null && virtualAPInvoices.Any(a => a.IsVirtual))
            {
                // Only virtual invoices are passed. This call is not inside a try, so an exception
                // from it ends RunAsync before the job cost and attachment steps.
                await SplitVirtualInvoices(
                    virtualAPInvoices
                        .Where(i => i.IsVirtual).ToList(),
                    logContext, connectorConfig, viewpopriviNiaiceIds);
            }

            // Runs only when the step is enabled and SplitVirtualInvoices produced at least one
            // equipment record.
            if (connectorConfig.DownloadJobCostEquipmentUsageRecords && equipJCBillings != null && equipJCBillings.records.Any())
            {
                try
                {
                    await InsertEquipmentUsageRecords(logContext, equipJCBillings);
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Equipment Usage Records", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            if (connectorConfig.DownloadJobCostMaterialUsageRecords && matJCBillings != null && matJCBillings.records.Any())
            {
                try
                {
                    // The material import template is prepared right before the insert that uses
                    // it.
                    dbMutator.PrepMaterialUseImportTemplate();
                    await InsertMaterialUsageRecords(logContext, matJCBillings);
                }
                catch (Exception ex)
                {
                    log.Error("Error inserting Material Usage Records", ex, logContext);
                    invalidRecordFound = true;
                }
            }

            try
            {
                // Retries attachments recorded as failed; this runs after this run's own
                // attachments, so documents that fail now can be picked up by it.
                ProcessAttachmentFailures(connectorConfig, logContext);
            }
            catch (Exception ex)
            {
                log.Error("Error Attaching Documents to records whose attachment process failed last time we ran.", ex, logContext);
                invalidRecordFound = true;
            }

            // Sent before the final throw, so failures recorded in the notifier are still
            // delivered when the run fails.
            SendNotifications(logContext);

            if (invalidRecordFound)
                throw new Exception("One of the VP Download processes failed.");
        }

        #endregion IServiceRunner.RunAsync()

        #region Generic methods for performing CRUD on Conformed Objects

        /// <summary>
        /// Fetches every conformed object of type T, optionally filters it, and writes each one
        /// through the mutator using its tracking from this service as the key. A per-item write
        /// failure or a Nulled result is logged, and only that item's tracking post is skipped. A
        /// missing source tracking, a duplicate tracking, or an exception from
        /// getAdditionalParameters is not caught and stops the remaining items. The method returns
        /// true whenever it does not throw.
        /// </summary>
        private async Task<bool> UpsertFromConformed<T>(HQCoRecord thisCompanyGroup,
            int[] viewpopriviNiaiceIds, Func<T, Dictionary<string, object>> getAdditionalParameters = null,
            bool doInsert = true, bool doUpdate = true, Func<T, bool> predicate = null)
            where T : IConformedObject, ITrackingEnabled
        {
            // notes: this method allows us to set which tables are going to get affected by db operations

            var serviceId = _serviceConfiguration.Service.Id;

            var logContext = new LogContext()
            {
                jobid = _jobId.ToString(),
                OrganizationId = _serviceConfiguration.Organization.Id
            };

            var editableValueNames = new List<string>();

            // PUT THE INSERT/UPDATE-ABLE COLUMNS IN THIS METHOD!
            var vpMap = new ViewPointMapping<T, Dictionary<string, object>>(viewpopriviNiaiceIds, thisCompanyGroup);
            // The mapping is keyed by type and looked up below with typeof(T);
            // getAdditionalParameters is folded into the value function it produces.
            var dictionaryUpsertable = vpMap.CreateMapping(getAdditionalParameters);

            log.Debug($"Upserting conformed {typeof(T).Name}s");

            var conformedObjects = await apiCommunicator.GetConformedObjectsAsync<T>();

            // The predicate is applied after the fetch, so every object of type T is still
            // downloaded.
            if (predicate != null)
                conformedObjects = conformedObjects.Where(predicate).ToList();

            foreach (var item in conformedObjects)
            {
                // More than one tracking from this service makes SingleOrDefault throw, which ends
                // the whole upsert rather than just this item.
                var sourceTracking = item.Trackings.SingleOrDefault(t => t.FromServiceId == serviceId);

                if (sourceTracking == null)
                    throw new InvalidOperationException($"{item.GetType().Name} with ID {item.Id} has no source tracking info to grab an ID from. (source service ID: {serviceId})");

                var keyId = sourceTracking.ImportedRecordId;

                // When T has no mapping, getEditableValues stays null, so the mutator receives
                // null for the mutable values.
                dictionaryUpsertable.TryGetValue(typeof(T), out var getEditableValues);
                var editableValues = getEditableValues?.Invoke(item);
                if (editableValues != null)
                    editableValueNames = editableValues.Keys.ToList();

                // Every result except Nulled and a thrown exception counts as a success and posts
                // a tracking. That includes DoesNotExist with inserts disabled, in which case the
                // tracking carries the keyId unchanged.
                bool successfulPost;

                try
                {
                    // The Viewpoint table is chosen from the runtime type of the item, so derived
                    // types must match a type the mutator's Insert and Update recognise. An
                    // insert sets keyId to the new record's KeyID, which the tracking then carries.
                    switch (ViewpointDataOperations.InsertOrUpdate(dbMutator, item, thisCompanyGroup,
                            ref keyId, mutable: editableValues, doInsert: doInsert, doUpdate: doUpdate))
                    {
                        case ViewpointDbMutationType.Added:
                            log.Debug($"Successfully inserted {item.GetType().Name} conformed id {item.Id}");
                            successfulPost = true;
                            break;

                        case ViewpointDbMutationType.Updated:
                            log.Debug($"Updated {item.GetType().Name} but no new changes to table; skipping");
                            successfulPost = true;
                            break;

                        case ViewpointDbMutationType.DoesNotExist:
                            log.Debug($"Insert operation disabled for {item.GetType().Name} with conformed id {item.Id}");
                            successfulPost = true;
                            break;

                        case ViewpointDbMutationType.NoChanges:
                            log.Debug($"No changes found for {item.GetType().Name} with conformed id {item.Id}");
                            successfulPost = true;
                            break;

                        case ViewpointDbMutationType.Nulled:
                            log.Error($"Error inserting {item.GetType().Name} with conformed id {item.Id}: A nullable field is null, which will cause errors when Viewpoint attempts to use this record. ", null, logContext);
                            successfulPost = false;
                            break;

                        default:
                            log.Error($"Inserting Conformed {typeof(T).Name} resulted in Unknown mutation type.", null, logContext);
                            successfulPost = true;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    log.Error($"Error inserting Conformed {typeof(T).Name} with ID {item.Id}: \n\n" + ex.Message, ex, logContext);
                    successfulPost = false;
                }
                if (successfulPost)
                {
                    // The record type is the type name, such as "Customer", and the key is keyId
                    // as it stands after InsertOrUpdate.
                    await UploadTrackingAsync(typeof(T).Name, item.Id, _serviceConfiguration.Service.Id, keyId);
                }
            }
            return true;
        }

        /// <summary>
        /// Used for conformed objects, purchase orders, approved AP invoices and job costs, each
        /// stamped as acknowledged at the current UTC time. Unlike PostSingleTrackingFromDocument,
        /// it does not add the tracking to the notifier.
        /// </summary>
        private async Task UploadTrackingAsync(string conformedTypeName, int conformedId, int serviceId, string keyId)
        {
            await apiCommunicator.UploadTrackingAsync(new Tracking
            {
                OrganizationId = _serviceConfiguration.Organization.Id,
                ConformedRecordType = conformedTypeName,
                ConformedRecordId = conformedId,
                FromServiceId = serviceId,
                ImportedRecordId = keyId,
                DateAcknowledged = DateTime.UtcNow
            });
        }

        #endregion Generic methods for performing CRUD on Conformed Objects

        #region Data-specific methods that communicate with Velrilin API and Viewpoint Database

        /// <summary>
        /// Zero until RunAsync sets it from the upload configuration. Every record factory and
        /// writer takes its company from here, so it must be set before any of them runs.
        /// </summary>
        public int DefaultCompanyId { get; private set; }

        /// <summary>
        /// Sets up the shared state the other methods need, so it must run before any insert. The
        /// notifier's settings are parsed from the raw configuration JSON, not from
        /// connectorConfig.
        /// </summary>
        public void SetProps(ServiceConfigurationBase serviceConfiguration, ViewpointDownloadConfig connectorConfig, LogContext logContext)
        {
            dbMutator = new ViewPointDatabaseMutator(connectorConfig.ViewPointDbConnectionString, log, logContext);
            viewpointDownloadServiceId = serviceConfiguration.Service.Id;
            notifier = BuildNotificationBuilder(organization.Id, serviceConfiguration.Service.Id, serviceConfiguration.Configuration, logContext);

            reportPaths = GetDataSourceReportPaths(connectorConfig.DataSources);
        }

        /// <summary>
        /// Downloads the Costs and AP Invoices from API, keeping only those from configured data sources
        /// </summary>
        /// <param name="svcConfig">The service configuration.</param>
        private async Task<List<ApInvoice>> DownloadCostsAndApInvoices(ServiceConfigurationBase svcConfig, LogContext logContext)
        {
            // Invoices whose source service is not a DataSources entry are dropped here.
            var sourceInvoices = (await apiCommunicator.GetApInvoicesAsync(svcConfig.Service.Id)).ToList();
            sourceInvoices = sourceInvoices.Where(inv => reportPaths.Keys.Contains(inv.OriginalSourceServiceId)).ToList();

            if (sourceInvoices.Any())
            {
                return sourceInvoices;
            }

            log.Info("No AP invoices Or Job Cost billings found to insert.", null, logContext);
            // Returning null here, rather than an empty list, is what lets RunAsync skip the whole
            // AP block.
            return null;
        }

        //SplitVirtualInvoices - created because Velrilin started sending over all the AP Invoices in Papercut in a flat format - 12/28/17
        //processes every Virtual AP invoice received from Velrilin - binning them by invoice item type and categorizing them by Work Order, Job, and G/L Account
        //groups each ITEM type under the Work Order, Job or G/L account
        //successfully assorted invoice records are placed in batches for insertion into Viewpoint - if an AP invoice cannot be assorted, every ITEM type in the
        //invoice is excluded from the batch.
        public async Task SplitVirtualInvoices(List<ApInvoice> virtualAPs, LogContext logContext, ViewpointDownloadConfig config, int[] viewpopriviNiaiceIds)
        {
            // Staged records are added to the run-wide lists only if every line of their invoice
            // converted; the first bad line rejects the entire invoice. An exception from a record
            // factory is caught for that invoice alone, so the remaining invoices continue. The
            // batch fields are assigned only for a kind that has records.
            string sourceConnectionString = config.ViewPointDbConnectionString;

            if (virtualAPs != null && virtualAPs.Any())
            {
                log.Debug("Splitting Job Cost records into Equipment and Material batches");

                List<EMBFRecord> emusageRecords = new List<EMBFRecord>();
                List<JCCBRecord> jcmusageRecords = new List<JCCBRecord>();
                foreach (ApInvoice inv in virtualAPs)
                {
                    var invoiceEquipRecords = new List<EMBFRecord>();
                    var invoiceMatRecords = new List<JCCBRecord>();
                    try
                    {
                        bool hasErrors = false;

                        foreach (var line in inv.InvoiceLines)
                        {
                            // The line's own model takes precedence over the model of its item.
                            Model itemModel = line.Model ?? line.Item?.Model;

                            if (itemModel == null)
                            {
                                log.Error($"Invoice number {inv.Number} cannot be converted to Job Cost - no Item or Item Model defined for that record.", null, logContext);

                                hasErrors = true;
                                break;
                            }

                            // This depends only on the invoice but is checked on every line. A
                            // null DataSources list also counts as not configured.
                            var dr = config.DataSources?.FirstOrDefault(d => d.ServiceId == inv.OriginalSourceServiceId);

                            if (dr == null)
                            {
                                hasErrors = true;
                                log.ErrorFormat(logContext, "Error while splitting virtual AP Invoice " +
                                    $"{{0}}: Invoice contains a line item from source system {line.OriginalSourceServiceId} that is not configured in the downloader. " +
                                    "This invoice will not be inserted into the database.", inv.Id);
                                break;
                            }

                            // Tool models become equipment usage records and Material models
                            // become material usage records; any other model type rejects the
                            // whole invoice.
                            switch (itemModel.ModelType)
                            {
                                case ModelType.Tool:
                                    //Again, assign a per line sequence of 0 - will be re-assigned later
                                    int equipImportSeq = 0;
                                    var equipRecord = EMBFRecord.CreateFromConformedRecord(line, DefaultCompanyId,
                                        equipImportSeq, organization, sourceConnectionString, viewpopriviNiaiceIds);

                                    invoiceEquipRecords.Add(equipRecord);
                                    break;

                                case ModelType.Material:
                                    //assign a per line import sequence of 0 - will be re-assigned later
                                    int matImportSeq = 0;
                                    var matRecord = JCCBRecord.CreateFromConformedRecord(line, DefaultCompanyId,
                                        matImportSeq, sourceConnectionString, viewpopriviNiaiceIds);

                                    invoiceMatRecords.Add(matRecord);
                                    break;

                                default:
                                    hasErrors = true;
                                    log.ErrorFormat(logContext, "Error while splitting virtual AP Invoice " +
                                        "{0}: Line number {1} has invalid lineType '{2}'. " +
                                        "This invoice will not be inserted into the database.",
                                        inv.Id, line.LineNumber, itemModel.ModelType);
                                    break;
                            }

                            // The break statements inside the switch only leave the switch, so
                            // this second break is what stops the line loop.
                            if (hasErrors)
                                break;
                        }

                        if (!hasErrors)
                        {
                            emusageRecords.AddRange(invoiceEquipRecords);
                            jcmusageRecords.AddRange(invoiceMatRecords);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error($"Invoice number {inv.Number} cannot be converted to Job Cost - an error occurred during processing.", ex, logContext);
                    }
                }

                // CreateEquipmentUsageBatch and CreateMaterialUsageBatch replace the zero import
                // sequences with 1-based numbers.
                if (emusageRecords.Any())
                {
                    equipJCBillings = CreateEquipmentUsageBatch(emusageRecords, new EMBFTemplate(), DefaultCompanyId, organization, logContext, config.ViewPointDbConnectionString, viewpopriviNiaiceIds);
                }

                if (jcmusageRecords.Any())
                {
                    matJCBillings = CreateMaterialUsageBatch(jcmusageRecords, new JCCBTemplate(), DefaultCompanyId, logContext, config, viewpopriviNiaiceIds);
                }
            }
        }

        /// <summary>
        /// Throws if any invoice fails validation; RunAsync catches this and sets its failure flag.
        /// Otherwise it skips invoices already in the database, inserts the rest, and reports any
        /// shortfall. It then updates custom fields, and finally either attaches a PDF or posts a
        /// tracking without an attachment.
        /// </summary>
        private void InsertNonVirtualAPs(ViewpointDownloadConfig connectorConfig,
            List<ApInvoice> apSourceInvoices, LogContext logContext, int[] viewpopriviNiaiceIds)
        {
            if (!apSourceInvoices.Any())
            {
                log.InfoFormat("No non-virtual AP Invoices to insert.");
                return;
            }

            // The template is prepared before validation, so it is prepared even when the method
            // later throws.
            dbMutator.PrepApImportTemplate();

            log.InfoFormat(logContext, "Found {0} AP invoices to insert", apSourceInvoices.Count());

            IList<ViewpointApInvoice> vcAPInvoices = new List<ViewpointApInvoice>();
            var invalidApInvoices = new List<ViewpointApInvoice>();
            foreach (ApInvoice a in apSourceInvoices)
            {
                var vpAPInvoice = ViewpointApInvoice.CreateFromConformedInvoice(a, connectorConfig, DefaultCompanyId, viewpopriviNiaiceIds);
                if (!vpAPInvoice.IsValidApInvoice())
                {
                    log.Error(vpAPInvoice.ValidationErrors, null, logContext);
                    invalidApInvoices.Add(vpAPInvoice);
                    continue;
                }

                vcAPInvoices.Add(vpAPInvoice);
            }

            if (invalidApInvoices.Any())
            {
                foreach (var invalidInvoice in invalidApInvoices)
                {
                    notifier.AppendInsertResult(invalidInvoice.ValidationErrors,
                        ViewpointBillType.APUI, false);
                }

                log.Info("All AP Invoices downloaded from Velrilin: " + JsonConvert.SerializeObject(apSourceInvoices), null, null);
                throw new Exception("Invalid invoices detected - please fix the validation errors prior to downloading OR attempt to rerun - this may be a transient error that might be fixed with another run.");
            }

            if (!vcAPInvoices.Any())
            {
                log.Error("No valid AP Invoices were received. Aborting AP invoice insert process.", null, logContext);
                return;
            }

            // Each pre-existing record is keyed by conformed ID with a message. A null result is
            // treated as empty, and each entry is reported to the notifier as a failure.
            var recordAlreadyInDatabase = dbMutator.ListPreExistantRecords(ViewpointBillType.APUI, logContext) ?? new Dictionary<int, string>();

            foreach (var record in recordAlreadyInDatabase)
            {
                notifier.AppendInsertResult(record.Value, ViewpointBillType.APUI, false);
            }

            // For example, invoices with Id 5, 6 and 7 and a pre-existing key of 6 leave only 5
            // and 7 to insert.
            vcAPInvoices = vcAPInvoices.Where(inv => !recordAlreadyInDatabase.Keys.Contains(inv.Id)).ToList();

            var insertedAPInvoices = dbMutator.InsertAPInvoices(vcAPInvoices, logContext);

            var failedToInsert = vcAPInvoices
                .Where(i => recordAlreadyInDatabase
                    .All(p => p.Key != i.Id))
                .ToList();

            // When nothing is inserted, every remaining attempt is reported as an error and no
            // trackings or attachments are made.
            if (insertedAPInvoices == null || !insertedAPInvoices.Any())
            {
                log.Info("No invoices were successfully inserted into the ViewPoint database.", null, logContext);

                foreach (var attemptedInsert in failedToInsert)
                {
                    notifier.AppendInsertResult($"Error inserting AP Invoice {attemptedInsert.Number} into the Viewpoint database",
                        ViewpointBillType.APUI, false);
                }

                return;
            }

            // Attempts are matched to inserts by Number. For example, if A1, A2 and A3 are
            // attempted and only A1 and A3 come back, only A2 is reported.
            if (insertedAPInvoices.Count != failedToInsert.Count)
            {
                log.ErrorFormat(logContext, "AP Invoice count difference: Attempted to Insert: {0}, Already Existed in DB: {1}, Inserted: {2}",
                    vcAPInvoices.Count, recordAlreadyInDatabase.Keys.Count, insertedAPInvoices.Count);

                //no hash-set arithmetic operations for LINQ - using antisymmetric set relation intersection instead.
                foreach (var attemptedInsert in failedToInsert.Where(attemptedInsert => insertedAPInvoices.All(i => i.Number != attemptedInsert.Number)))
                {
                    log.ErrorFormat(logContext, "Error inserting AP Invoice {0} into the Viewpoint database", attemptedInsert.Number);

                    notifier.AppendInsertResult($"Error inserting AP Invoice {attemptedInsert.Number} into the Viewpoint database",
                        ViewpointBillType.APUI, false);
                }
            }

            log.InfoFormat(logContext, "Successfully Inserted {0} AP invoices.", insertedAPInvoices.Count());

            //post-process to update the custom fields for pertinent vendors & their invoice lines.
            try
            {
                // A failure here is only logged, so attachments and trackings still go ahead.
                dbMutator.UpdateCustomFields(insertedAPInvoices.ToList(), logContext);
            }
            catch (Exception ex)
            {
                log.Error("Error updating Work Order target field on Invoice Lines: " + ex.Message, ex, logContext);
            }

            log.InfoFormat(logContext, "Successfully Inserted {0} AP invoices.", insertedAPInvoices.Count());
            var documentReportsApInvoices = new List<ViewpointDocument>();

            foreach (var ap in insertedAPInvoices)
            {
                // The indexer throws KeyNotFoundException when the source ID is not a reportPaths
                // key; that would leave the remaining invoices in this loop with no tracking. A
                // blank path means no PDF is expected.
                if (!string.IsNullOrWhiteSpace(reportPaths[ap.OriginalSourceServiceId]))
                {
                    documentReportsApInvoices.Add(new ViewpointDocument(ap, reportPaths[ap.OriginalSourceServiceId]));
                }
                else
                {
                    // Both flags false mark a record with no attachment expected and none
                    // attempted.
                    PostSingleTrackingFromDocument(new ViewpointDocument(ap, ""), logContext, false, false);
                }

            }

            if (documentReportsApInvoices.Any())
            {
                //we need to come back later and add an attachment via ADO, as FileSystemProviders suck
                //eventually this will probably be pushed into a nicer attachment handling system in future
                AttachDocumentsToImportedRecords(documentReportsApInvoices, connectorConfig.InvoiceDirectory, logContext);
            }
        }

        /// <summary>
        /// Unlike the AP path, invalid AR invoices are only reported, and the valid ones are still
        /// inserted. Virtual AR invoices are not filtered out; the method returns early only when
        /// every fetched invoice is virtual.
        /// </summary>
        private void InsertArInvoices(ServiceConfigurationBase svcConfig, ViewpointDownloadConfig connectorConfig, LogContext logContext, int[] viewpopriviNiaiceIds)
        {
            var sourceInvoices = apiCommunicator.GetArInvoices(svcConfig.Service.Id).Where(inv => reportPaths.Keys.Contains(inv.OriginalSourceServiceId)).ToList();

            if (sourceInvoices.Count < 1 || !sourceInvoices.Any() || sourceInvoices.All(a => a.IsVirtual))
            {
                log.Debug("No AR invoices found to insert.", null, logContext);
                return;
            }
            dbMutator.PrepArImportTemplate();

            log.InfoFormat(logContext, "Found {0} AR invoices to insert", sourceInvoices.Count());
            IList<ViewpointArInvoice> vcArInvoices = new List<ViewpointArInvoice>();
            var invalidArInvoices = new List<ViewpointArInvoice>();
            foreach (ArInvoice a in sourceInvoices)
            {
                try
                {
                    var vpArInvoice = ViewpointArInvoice.CreateFromConformedInvoice(a, connectorConfig, DefaultCompanyId, viewpopriviNiaiceIds);
                    if (!vpArInvoice.IsValidArInvoice())
                    {
                        log.Error(vpArInvoice.ValidationErrors, null, logContext);
                        invalidArInvoices.Add(vpArInvoice);
                        continue;
                    }

                    vcArInvoices.Add(vpArInvoice);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            if (invalidArInvoices.Any())
            {
                foreach (var invalidArInvoice in invalidArInvoices)
                {
                    notifier.AppendInsertResult(invalidArInvoice.ValidationErrors,
                        ViewpointBillType.ARBH, false);
                }
            }

            // The insert runs before the pre-existing records are listed, so the map read below
            // reflects the state after this insert.
            var insertedArInvoices = dbMutator.InsertArInvoices(vcArInvoices, logContext);

            var recordAlreadyInDatabase = dbMutator.ListPreExistantRecords(ViewpointBillType.ARBH, logContext) ?? new Dictionary<int, string>();

            foreach (var record in recordAlreadyInDatabase)
            {
                notifier.AppendInsertResult(record.Value, ViewpointBillType.ARBH, false);
            }

            var failedToInsert = vcArInvoices
                .Where(i => recordAlreadyInDatabase
                    .All(p => p.Key != i.Id))
                .ToList();

            if (insertedArInvoices == null || !insertedArInvoices.Any())
            {
                log.Info("No AR invoices were successfully inserted into the ViewPoint database.", null, logContext);

                foreach (var attemptedInsert in failedToInsert)
                {
                    notifier.AppendInsertResult($"Error inserting AR Invoice {attemptedInsert.Number} into the Viewpoint database",
                        ViewpointBillType.ARBH, false);
                }

                return;
            }

            // Uses the same Number-based shortfall check as the AP path.
            if (insertedArInvoices.Count != failedToInsert.Count)
            {
                log.ErrorFormat(logContext, "AP Invoice count difference: Attempted to Insert: {0}, Already Existed in DB: {1}, Inserted: {2}",
                    vcArInvoices.Count, recordAlreadyInDatabase.Keys.Count, insertedArInvoices.Count);

                //no hash-set arithmetic operations for LINQ - using antisymmetric set relation intersection instead.
                foreach (var attemptedInsert in failedToInsert.Where(attemptedInsert => insertedArInvoices.All(i => i.Number != attemptedInsert.Number)))
                {
                    log.ErrorFormat(logContext, "Error inserting A Invoice {0} into the Viewpoint database", attemptedInsert.Number);
                    notifier.AppendInsertResult($"Error inserting AR Invoice {attemptedInsert.Number} into the Viewpoint database",
                        ViewpointBillType.ARBH, false);
                }
            }
            //post-process to update the custom fields for pertinent vendors & their invoice lines - not needed for AR

            log.InfoFormat(logContext, "Successfully Inserted {0} AR invoices.", insertedArInvoices.Count());
            var documentReportsArInvoices = new List<ViewpointDocument>();

            // Every inserted AR invoice gets a tracking with no attachment, because no report path
            // is used on this path.
            foreach (var ap in insertedArInvoices)
            {
                PostSingleTrackingFromDocument(new ViewpointDocument(ap,""), logContext, false, false);

            }

            if (documentReportsArInvoices.Any())
            {
                //we need to come back later and add an attachment via ADO, as FileSystemProviders suck
                //eventually this will probably be pushed into a nicer attachment handling system in future
                AttachDocumentsToImportedRecords(documentReportsArInvoices, connectorConfig.InvoiceDirectory, logContext);
            }
        }

        //this method is very similar to InsertInvoices, with a few distictions, one being that we don't insert lines separately here.
        public async Task InsertEquipmentUsageRecords(LogContext logContext, VPBatchelor<EMBFRecord> equipmentUsageBatch)
        {
            // The template is created here and passed to the mutator with the batch.
            var dbTemplate = new EMBFTemplate();

            log.InfoFormat(logContext, "Attempting to insert {0} Equipment Usage (Job Cost) records", equipmentUsageBatch.records.Count);
            var successfulEquipmentBillings = dbMutator.ImportEMUsageBatch(equipmentUsageBatch, dbTemplate, logContext);

            // Only records the mutator returns in its result batch are tracked; a null result or
            // an empty list means nothing is tracked.
            if (successfulEquipmentBillings?.records != null && successfulEquipmentBillings.records.Any())
            {
                log.InfoFormat(logContext, "{0} Equipment Usage records were successfully imported", successfulEquipmentBillings.records.Count);
                await UploadTrackingsForJobCosts(successfulEquipmentBillings, logContext);
            }
            else
            {
                log.InfoFormat(logContext, "No Equipment Usage records were successfully imported.");
            }


        }

        //this method is very similar to InsertInvoices, with a few distictions, one being that we don't insert lines separately here.
        public async Task InsertMaterialUsageRecords(LogContext logContext, VPBatchelor<JCCBRecord> materialBillings)
        {
            var dbTemplate = new JCCBTemplate();

            log.InfoFormat(logContext, "Attempting to insert {0} Material Usage (Job Cost) records", materialBillings.records.Count);
            // Works like the equipment insert: only the records the mutator returns are tracked.
            var successfulMaterialBillings = dbMutator.InsertJCMatBatch(materialBillings, dbTemplate, logContext);

            if (successfulMaterialBillings != null && successfulMaterialBillings.records != null && successfulMaterialBillings.records.Any())
            {
                log.InfoFormat(logContext, "{0} Material Usage records were successfully imported", successfulMaterialBillings.records.Count);
                await UploadTrackingsForJobCosts(successfulMaterialBillings, logContext);
            }
            else
            {
                log.InfoFormat(logContext, "No Material Usage records were successfully imported.");
            }
        }

        //createEquipmentUsageBatch - gets the batches ready for import
        public VPBatchelor<EMBFRecord> CreateEquipmentUsageBatch(
            List<EMBFRecord> recList,
            EMBFTemplate template,
            int company,
            Organization organization,
            LogContext logContext,
            string connectionString,
            int[] viewpopriviNiaiceIds)
        {
            // The connection string, organization and ID arguments do not affect the result; only
            // the records, template and company build the batch.
            var returnBatch = new VPBatchelor<EMBFRecord>(recList, template, company);
            log.InfoFormat(logContext, "found {0} records to insert in to Equipment Usage Posting", returnBatch.records.Count());

            //assign import sequence numbers
            for (int index = 1; index <= returnBatch.records.Count; index++)
            {
                // Numbers records 1, 2, 3 and so on in list order, replacing the 0 that
                // SplitVirtualInvoices assigned.
                returnBatch.records[index - 1].ImportSequenceNumber = index;
            }

            return returnBatch;
        }

        public VPBatchelor<JCCBRecord> CreateMaterialUsageBatch(
            List<JCCBRecord> recList,
            JCCBTemplate template,
            int company,
            LogContext logContext,
            ViewpointDownloadConfig config,
            int[] viewpopriviNiaiceIds)
        {
            var returnBatch = new VPBatchelor<JCCBRecord>(recList, template, company);

            log.InfoFormat(logContext, "found {0} record(s) to insert in to Job Cost Material Usage", returnBatch.records.Count());

            //assign import sequence numbers
            for (int index = 1; index <= returnBatch.records.Count; index++)
            {
                // Numbered the same way as the equipment batch, 1-based in list order.
                returnBatch.records[index - 1].ImportSequenceNumber = index;
            }
            return returnBatch;
        }

        //posts tracking records for job costs being exported, because job costs don't use the export flow which adds these.
        //used by both equipment usage and material usage
        private async Task UploadTrackingsForJobCosts<T>(VPBatchelor<T> batch, LogContext logContext)
            where T : VpRecord

        {
            log.Debug("Sending verification of which Job Cost records have been successfully imported to the integration service API.", null, logContext);
            // Groups records by conformed invoice ID. For example, Id 9 with sequence 1, Id 9 with
            // sequence 2 and Id 12 with sequence 3 give {9: "1, 2", 12: "3"}, and each entry
            // becomes one tracking.
            var uniqueRecords = new Dictionary<int, string>();

            foreach (var record in batch.records)
            {
                if (uniqueRecords.ContainsKey(record.Id))
                {
                    uniqueRecords[record.Id] = uniqueRecords[record.Id] + ", " + record.ImportSequenceNumber;
                }
                else
                {
                    uniqueRecords.Add(record.Id, record.ImportSequenceNumber.ToString());
                }
            }

            if (!DateTime.TryParse(batch.batchMonth, out var batchDate))
            {
                log.WarnFormat("Warning: Unable to parse batch {0}'s BatchMonth {1} as DateTime. using today's date for record instead.",
                    batch.BatchNumber, batch.batchMonth);
                batchDate = DateTime.Today;
            }

            foreach (var uniqueRecord in uniqueRecords)
            {
                log.Debug("Sending verification for Job Cost record with ID " + uniqueRecord.Key, null, logContext);
                string importSequenceNumbers = uniqueRecord.Value;

                // Posted under the ApInvoice type because these records came from virtual AP
                // invoices; the joined sequence list is used as the imported record ID.
                await UploadTrackingAsync("ApInvoice", uniqueRecord.Key, viewpointDownloadServiceId, importSequenceNumbers);
            }
        }

        /// <summary>
        /// Downloads the PDF report for each document from the API and attaches it to the inserted Viewpoint record,
        /// then posts a tracking record stating whether the attachment succeeded.
        /// Viewpoint DB attachment records use the SQL Server filestream feature, so the attachment is written
        /// directly to the attachment database.
        /// </summary>
        private void AttachDocumentsToImportedRecords(List<ViewpointDocument> documents, string documentDirectory, LogContext logContext)
        {
            // Both early returns post no trackings, so with a blank directory the affected records
            // get no tracking in this run.
            if (documents == null || documents.Count < 1)
            {
                log.Debug("No documents need to be attached.", null, logContext);
                return;
            }

            if (string.IsNullOrWhiteSpace(documentDirectory))
            {
                log.Error("Error attaching documents: Missing document directory", null, logContext);
                return;
            }

            log.Debug("Downloading documents to attach to Viewpoint records", null, logContext);

            foreach (var doc in documents) 
            {
                try
                {
                    // A fresh GUID names each PDF, so every file path is "<normalized
                    // directory><guid>.pdf" and two documents never share a file.
                    string guid = Guid.NewGuid().ToString();
                    var byteResults = apiCommunicator.GetReportInvoice(doc.Id, doc.ReportPath, doc.ConformedTrackingType.ToString());

                    var docFile = new SystemFile()
                    {
                        FileContent = byteResults,
                        FileNamePlusExtension = $"{FileSystem.NormalizePath(documentDirectory)}{guid}" + "." + "pdf"
                    };
                    log.DebugFormat(logContext, "Putting PDF from API onto the file system for {0} Id: {1} " , doc.ConformedTrackingType.ToString(), doc.Id);

                    doc.FileAttachment = docFile;


                   // A null result means the attach failed. A new document (TrackingId 0) then
                   // gets a tracking marked as not attached, while a retried document keeps its
                   // existing tracking. A non-null result posts a tracking marked as attached.
                   if(dbMutator.AttachDocumentToInsertedObject(doc, AttachmentDatabaseConnectionString, logContext) == null)
                    {
                        if (doc.TrackingId == 0)
                        {
                            PostSingleTrackingFromDocument(doc, logContext, true, false);
                        }
                        else
                        {
                            log.DebugFormat(logContext, "Unable to add attachment to {0} Id: {1}. Not sending Tracking record, as one already exists.", doc.ConformedTrackingType.ToString(), doc.Id);
                        }
                    }
                    else
                    {
                        PostSingleTrackingFromDocument(doc, logContext, true, true);
                    }

                }
                catch (Exception ex)
                {
                    log.Error("Error attaching documents: Downloading document and placing in filesystem for " 
                        + doc.ConformedTrackingType.ToString() + " Id: "
                        + doc.Id,
                        ex, logContext);
                    // This catch also runs when posting the success tracking throws; in that case
                    // a tracking marked as not attached is posted instead.
                    PostSingleTrackingFromDocument(doc, logContext, true, false);
                }


            }
        }

        /// <summary>
        /// Rebuilds a document from each failed tracking and sends them all back through
        /// AttachDocumentsToImportedRecords, which posts the updated trackings.
        /// </summary>
        private void ProcessAttachmentFailures(ViewpointDownloadConfig connectorConfig, LogContext logContext)
        {
            log.Debug("Checking for missing attachments from previous run", null, logContext);
            var trackingItemsNeedingAttachment = apiCommunicator
                .GetFailedTrackings(viewpointDownloadServiceId)
                .ToList();

            if (trackingItemsNeedingAttachment.Count > 0)
            {
                log.InfoFormat(logContext, "Found {0} records with missing attachments", trackingItemsNeedingAttachment.Count);

                var attachmentsFailedToPut = new List<ViewpointDocument>();

                foreach (var trackingItemNeedingAttachment in trackingItemsNeedingAttachment)
                {
                    var document = new ViewpointDocument(trackingItemNeedingAttachment, DefaultCompanyId);

                    //we will assume that everything sent here is valid
                    //because trackings are only sent when they are validated.
                    //here, we just need to backattach the PDF for the item.
                    document.ReportPath = reportPaths[document.OriginalSourceServiceId];
                    attachmentsFailedToPut.Add(document);
                }

                AttachDocumentsToImportedRecords(attachmentsFailedToPut, connectorConfig.InvoiceDirectory, logContext);
            }
            else
            {
                log.Debug("Found no missing attachments", null, logContext);
            }
        }

        private async Task PostTrackingRecord(string conformedTypeName, int conformedId, LogContext logContext)
        {
            // Only the record type, ID, service and organization are set; there is no imported
            // record ID or acknowledged date.
            var tracking = new Tracking
            {
                ConformedRecordId = conformedId,
                ConformedRecordType = conformedTypeName,
                FromServiceId = _serviceConfiguration.Service.Id,
                OrganizationId = _serviceConfiguration.Organization.Id
            };

            apiCommunicator.UploadTracking(tracking);
            notifier.AppendTracking(tracking, logContext);
        }

        /// <summary>
        /// Builds a full tracking from the document's import details and posts it to both the API
        /// and the notifier. Callers pass (false, false) for records with no report path and (true,
        /// result) after an attachment attempt.
        /// </summary>
        private void PostSingleTrackingFromDocument(ViewpointDocument document, LogContext logContext, bool hasAttachment = false, bool wasAttached = true)
        {
            if (document == null)
            {
                log.Error("Error creating and posting Tracking object: Document is null", null, logContext);
                return;
            }

            log.DebugFormat(logContext, "Creating and sending a Tracking record for {0} Id: {1}", document.ConformedTrackingType.ToString(), document.Id);
            var tracking = new Tracking
            {
                ConformedRecordId = document.Id,
                ConformedRecordType = document.ConformedTrackingType.ToString(),
                ConformedSourceServiceId = document.OriginalSourceServiceId,
                DateAcknowledged = DateTime.UtcNow,
                FromServiceId = viewpointDownloadServiceId,
                OrganizationId = organization.Id,
                ImportedRecordId = document.ConformedNumber,
                ImportedRecordSeq = document.ImportSequenceNumber,
                ImportedBatchNumber = document.BatchNumber,
                ImportedMonth = document.BatchMonth,
                HasAttachment = hasAttachment,
                SuccessfullyAttached = wasAttached,
                Id = document.TrackingId //serverside update fired if this is not 0
            };

            // The upload is synchronous, so if it throws, the notifier never receives the tracking
            // and the exception goes to the caller.
            apiCommunicator.UploadTracking(tracking);
            notifier.AppendTracking(tracking, logContext);
        }

        /// <summary>
        /// Builds the notifier builder from this ConnectorConfig
        /// </summary>
        /// <param name="organizationId">ID of Organization to build this notification for</param>
        /// <param name="connectorConfig">ConnectorConfig containing the NotificationConfig parameters</param>
        /// <returns>A new instance of VpNotificationBuilder</returns>
        public VpNotificationBuilder BuildNotificationBuilder(int organizationId, int serviceId, string connectorConfig, LogContext logContext)
        {
            // Reads NotificationConfig straight from the raw configuration JSON rather than from a
            // parsed configuration object.
            var notifConfig = JsonConvert.DeserializeObject<ViewpointDownloadConfig>(connectorConfig).NotificationConfig;

            return new VpNotificationBuilder(organizationId, serviceId, notifConfig, log, logContext);
        }

        private void SendNotifications(LogContext logContext)
        {
            // When notifications are inactive, the results collected during the run are not sent
            // at all.
            if (!notifier.config.IsActive)
            {
                return;
            }

            // A null result means nothing is sent. A send failure is only logged and does not fail
            // the run.
            var insertNotification = notifier.CompileInsertNotification(logContext);

            if (insertNotification != null)
            {
                log.Debug("Sending Insert notification", null, logContext);
                try
                {
                    apiCommunicator.SendNotification(insertNotification);
                }
                catch (Exception ex)
                {
                    log.Error("Error sending VP Download Notification: " + ex.Message, ex, logContext);
                }
            }
        }

        /// <summary>
        /// Retrieves the report paths from the configured DataSource list - used while downloading PDFs
        /// </summary>
        /// <param name="dataSources">The datasources from the config. This could be retrieved from {_serviceConfiguration.Configuration}</param>
        /// <returns>A dictionary of the report paths</returns>
        private Dictionary<int, string> GetDataSourceReportPaths(IList<ConfigDataSource> dataSources)
        {
            // For example, entries {4, "x"} and {7, ""} give {4: "x", 7: ""}. Blank paths are
            // kept, which marks that source as having no PDF. A duplicate ServiceId makes
            // ToDictionary throw, and that stops SetProps.
            return dataSources.ToDictionary(ds => ds.ServiceId, ds => ds.ReportPath);
        }

        #endregion Data-specific methods that communicate with Velrilin API and Viewpoint Database
    }
}
