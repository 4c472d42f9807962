/*
 * Copies rows from SQL Server tables, one table per entity type, into the base runner's upload
 * pipeline. RunAsync picks entity types from configuration flags and awaits Upload for each in a
 * fixed order. Upload counts the rows, reads them in pages with SQL from GetSelectSql or GetPoSql,
 * and hands each page to UploadAsZipFiles, which zips it as JSON, posts the file and registers it.
 * In SendDeltas mode a SQLite-backed change detector drops unchanged rows, and after the last page
 * it turns rows no longer seen into deletion records. Properties marked with
 * UniqueIdentifierAttribute set both the paging order and the detector's per-row key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AutoMapper;
using ChangeAndDeletionTooling;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Processors.ServiceRunners.Upload;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using System.Data.SqlClient;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// Base class for SeltaZa uploaders.
    /// </summary>
    public abstract class SeltaZaUploaderBase : ConnectorUploadServiceRunner<SeltaZaUploadConfig>
    {
        /// <summary>
        /// Joins the Name=value pairs that ResolveUniqueValueForObject builds for each marked
        /// property. It is internal, so other code in the assembly can split a unique value by the
        /// same token.
        /// </summary>
        internal const string UniqueIdentifierSeparator = "///";
        /// <summary>
        /// Initializes a new instance of the <see cref="SeltaZaUploaderBase"/> class.
        /// </summary>
        /// <param name="serviceConfiguration"> The service configuration. </param>
        /// <param name="apiCommunicator"> The api communicator. </param>
        /// <param name="jobId"> The identifier of the job. </param>
        protected SeltaZaUploaderBase(
            ServiceConfigurationBase serviceConfiguration,
            IPriviNiaApiCommunicator apiCommunicator,
            Guid jobId)
            : base(serviceConfiguration, jobId, apiCommunicator, "SeltaZa")
        {
        }

        public IMapper Mapper { get; } = ModelMapper.GetMapper();

        /// <inheritdoc />
        public override async Task RunAsync()
        {
            // The null-conditional chain compared to true means a null Config or a null options
            // block skips the group. The awaits run one after another, so types upload in exactly
            // this order. Upload logs and swallows its own errors, so one failing type does not
            // stop the ones after it.
            if (Config?.EmployeeUploadOptions?.UploadEmployees == true)
            {
                // When employee upload is on, all six employee-related tables go together as one
                // group.
                await this.Upload<PR_EMPLOYEE_MASTER_1_MC>();
                await this.Upload<PR_EMPLOYEE_MASTER_3_MC>();
                await this.Upload<PR_EMPLOYEE_LAST_ENTRIES_MC>();
                await this.Upload<PR_SUPERVISOR_MC>();
                await this.Upload<PR_UNION_MASTER_1_MC>();
                await this.Upload<PR_WAGE_CLASS_MASTER_MC>();
            }

            if (Config?.EmployeeUploadOptions?.UploadPrEmpUDFs == true)
            {
                await this.Upload<PR_EMP_USER_FIELDS_DET_MC>();
            }

            if (Config?.UploadVendors == true)
            {
                await this.Upload<VN_VENDOR_MASTER_MC>();
            }

            if (Config?.UploadJobs == true)
            {
                await this.Upload<JC_JOB_MASTER_MC>();
            }

            if (Config?.UploadCostTypes == true)
            {
                await this.Upload<JC_COST_TYPE_MASTER_MC>();
            }

            if (Config?.UploadCustomers == true)
            {
                await this.Upload<CR_CUSTOMER_MASTER_MC>();
            }

            if (Config?.UploadJobPhases == true)
            {
                await this.Upload<JC_PHASE_MASTER_MC>();
            }

            if (Config?.UploadEquipment == true)
            {
                await this.Upload<EC_EQUIPMENT_MASTER_MC>();
                await this.Upload<EC_LOCATION_MC>();
                await this.Upload<EC_EQUIPMENT_TYPE_MC>();
            }

            if (Config?.UploadEquipmentCostCategories == true)
            {
                await this.Upload<EC_COST_CATEGORY_MC>();
            }

            if (Config?.UploadWorkOrders == true)
            {
                await this.Upload<WO_HEADER_MC>();
            }

            if (Config?.WoSitesUploadOptions?.UploadWorkOrderAddresses == true)
            {
                await this.Upload<WO_ADDRESS_MC>();
            }

            if (Config?.WoSitesUploadOptions?.UploadWoSiteUDFs == true)
            {
                await this.Upload<WO_SITE_USER_FIELDS_DET_MC>();
            }

            if (Config?.UploadGlDepartments == true)
            {
                await this.Upload<GL_DEPARTMENT_MC>();
            }

            if (Config?.UploadGlAccounts == true)
            {
                await this.Upload<GL_MASTER_MC>();
            }

            if (Config?.UploadPrDepartments == true)
            {
                await this.Upload<PR_DEPARTMENT_MC>();
            }

            if (Config?.UploadWorkOrderGlDepartments == true)
            {
                await this.Upload<WO_GL_DEPARTMENT_MC>();
            }

            if (Config?.UploadContacts == true)
            {
                // Contact data goes as addresses, then phones, then contacts, then customer
                // contacts.
                await this.Upload<PA_ADDRESS_MASTER>();
                await this.Upload<PA_PHONE_MASTER>();
                await this.Upload<PA_CONTACTS_MASTER>();
                await this.Upload<CR_CUSTOMER_CONTACTS_MC>();
            }

            if (Config?.UploadPaControlFile == true)
            {
                await this.Upload<PA_CONTROL_FILE_MC>();
            }

            if (Config?.UploadCostCenter == true)
            {
                await this.Upload<EM_COST_CENTERS_MC>();
            }

            if (Config?.UploadServiceContracts == true)
            {
                await this.Upload<SC_CONTRACT_MC>();
            }

            if (Config?.UploadPreTimeCards == true)
            {
                await this.Upload<PR_PRE_TIME_CARD_MC>();
                await this.Upload<PR_PAY_CYCLE_CALENDAR>();
            }

            if (Config?.UploadWorkOrderNotes == true)
            {
                await this.Upload<PA_NOTES_MC>();
            }

            if (Config?.UploadCheckHistory == true)
            {
                await this.Upload<PR_CHECK_HISTORY_MC>();
            }

            if (Config?.UploadCompanyInformation == true)
            {
                await this.Upload<PA_COMPANY_INFORMATION>();
            }

            if (Config?.UploadPurchaseOrders == true)
            {
                // Purchase order headers upload before their details; both are narrowed by date in
                // QueryObjects when PurchaseOrderDateFilter is set.
                await this.Upload<PO_PURCHASE_ORDER_HEADER_MC>();
                await this.Upload<PO_PURCHASE_ORDER_DETAIL_MC>();
            }

            if (Config?.UploadPackingListEntries == true)
            {
                await this.Upload<PO_PACK_LIST_HEADER_MC>();
                await this.Upload<PO_PACK_LIST_DETAIL_MC>();
            }
        }

        /// <summary>
        /// Uses the CLR name of TSourceEntity as the SQL table name and as the change detector's
        /// folder and name. Any exception in counting, paging, filtering or uploading ends this
        /// type and is logged, not rethrown.
        /// </summary>
        private async Task Upload<TSourceEntity>()
            where TSourceEntity : class
        {
            var typeName = typeof(TSourceEntity).Name;

            try
            {
                using (var conn = new SqlConnection(Config.ConnectionString))
                {
                    // The detector's root is the SqliteDbLocation environment variable when set,
                    // otherwise CommonApplicationData. The organization id and type name are
                    // appended, so each organization and entity type keeps separate change state.
                    var changeFilterFolder = Path.Combine(
                        Environment.GetEnvironmentVariable("SqliteDbLocation") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        $@"Velrilin\Spectrum\{this.OrganizationId}\{typeName}");

                    // Need to pass a non-generic boxed object to the hash calculator to avoid attributes defined on the interfaces.
                    var filter = new SqliteChangeDetector(
                        new SqliteChangeDetectorOptions(
                            changeFilterFolder,
                            typeName,
                            (obj) => BasicObjectHashCalculator.CalculateHashFromProperties(obj),
                            this.ResolveUniqueValueForObject));

                    // Disposing the detector here happens only after paging, deletion upload and
                    // acceptance have finished or an exception has left the block.
                    using (filter)
                    {
                        // The Company_Code filter is added under the same HasCompanyCode condition
                        // that GetSelectSql uses, so the count matches the rows the paged queries
                        // can return.
                        string countQuery = $"SELECT COUNT(*) FROM {typeName} WITH (NOLOCK) {(HasCompanyCode<TSourceEntity>() ? " WHERE Company_Code IN @CompanyCodes" : string.Empty)}";
                        // CompanyCode has its spaces removed and is split on commas, so "01, 02"
                        // becomes ["01","02"]. Dapper expands that array into the IN list. The
                        // fourth argument is the command timeout, 600 seconds.
                        int count = conn.ExecuteScalar<int>(
                            countQuery,
                            new { CompanyCodes = Config.CompanyCode.Replace(" ", "").Split(',') },
                            default,
                            600);
                        int iteration = 0;
                        var threshold = Config.UploadThreshold;
                        this.Log.Info($"{count} objects of type {typeName} detected. Uploading {threshold} at a time.");

                        // Pages are fetched until offset reaches count. For example, count 2500
                        // with threshold 1000 gives offsets 0, 1000 and 2000, so three iterations
                        // and three uploads.
                        while ((threshold * iteration) < count)
                        {
                            var offset = threshold * iteration;

                            // ToArray reads the whole page before filtering, so the detector and
                            // the upload see the same fixed set of rows.
                            var objs = this.QueryObjects<TSourceEntity>(conn, offset, threshold).ToArray();

                            if (Config.StreamUploadMode ==
                                StreamUploadMode.SendDeltas)
                            {
                                try
                                {
                                    // The detector compares each row's hash with its stored state.
                                    // Only rows classed as Created or Updated are kept; every
                                    // other result type is dropped from the upload.
                                    var changed = filter
                                                    .DetectChanges(objs)
                                                    .Where(
                                                        d => d.Type == ChangeDetectionResultType.Created
                                                             || d.Type == ChangeDetectionResultType.Updated)
                                                    .ToArray();

                                    var changedLength = changed.Length;
                                    var objectsLength = objs.Length;
                                    // When every row in the page changed, the counts match and
                                    // objs is left as queried. Otherwise the page is replaced by
                                    // the changed objects, cast back from the detector's boxed
                                    // results.
                                    if (changedLength != objectsLength)
                                    {
                                        if (changedLength == 0)
                                        {
                                            this.Log.Info(
                                                $"Filter applied - no changes detected for objects of type {typeName} (iteration {iteration}).");
                                        }
                                        else
                                        {
                                            this.Log.Info(
                                                $"Filter applied - sending only {changedLength} instead of {objectsLength} (iteration {iteration}).");
                                        }

                                        objs = changed.Select(f => (TSourceEntity)f.Object).ToArray();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    this.Log.Error(
                                        $"An error occurred when attempting to filter out records.",
                                        ex);
                                    // The rethrow reaches Upload's outer catch, which logs it and
                                    // abandons the rest of this type.
                                    throw;
                                }
                            }

                            // A page that the filter emptied is passed as a zero-length array, and
                            // UploadAsZipFiles returns without posting anything for it.
                            await this.UploadAsZipFiles(objs);
                            iteration++;
                        }

                        if (Config.StreamUploadMode == StreamUploadMode.SendDeltas)
                        {
                            // Deletions are inferred only after every page has gone through
                            // DetectChanges, so the detector has seen all current rows. Each
                            // record carries the missing row's unique value from
                            // ResolveUniqueValueForObject.
                            var deletes = filter
                                .InferDeletedObjectsFromChangeDetectedObjects()
                                .Select(
                                    d => new DeletedItemRecord
                                    {
                                        Code = Guid.NewGuid().ToString(), // any unique value to satisfy EF insert before bulk
                                        OrganizationId = this.OrganizationId,
                                        TypeName = typeName,
                                        Processed = false,
                                        UniqueIdentifier = d.UniqueValue
                                    })
                                .ToArray();
                            if (deletes.Any())
                            {
                                this.Log.Info(
                                    $"Detected {deletes.Length} deletes for {typeName}. Uploading deletion records.");
                                await this.UploadAsZipFiles(deletes);
                            }

                            // Acceptance is the last step. It is reached only when every page
                            // upload and the deletion upload succeeded; any exception before it
                            // skips it.
                            await filter.AcceptChangeDetectionResultsAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log.Error($"An error occurred when trying to upload an object of type {typeName}", ex);
            }
        }

        /// <summary>
        /// Reads the public properties of the argument's runtime type and keeps those with
        /// UniqueIdentifierAttribute. They are sorted by name and joined as Name=value pairs. For
        /// example, PO_Number=123 and Company_Code=01 give "Company_Code=01///PO_Number=123".
        /// </summary>
        private string ResolveUniqueValueForObject(object arg) =>
            string.Join(
                UniqueIdentifierSeparator,
                arg.GetType()
                    .GetProperties()
                    .Select(p => new { Property = p, UniquePropertyAttribute = p.GetCustomAttribute<UniqueIdentifierAttribute>() })
                    .Where(p => p.UniquePropertyAttribute != null)
                    .OrderBy(p => p.Property.Name)
                    .Select(p => $"{p.Property.Name}={p.Property.GetValue(arg)}"));

        /// <summary>
        /// A date-filtered query is used only when PurchaseOrderDateFilter has a value and T is one
        /// of the five purchase order or packing list types. Every other case uses the plain paged
        /// select.
        /// </summary>
        private IEnumerable<T> QueryObjects<T>(SqlConnection conn, int offset, int threshold)
            where T : class
        {
            // Special case for PO header/details
            if (this.Config.PurchaseOrderDateFilter.HasValue)
            {
                if (typeof(T) == typeof(PO_PURCHASE_ORDER_HEADER_MC) ||
                    typeof(T) == typeof(PO_PURCHASE_ORDER_DETAIL_MC) ||
                    typeof(T) == typeof(PO_PACK_LIST_HEADER_MC) ||
                    typeof(T) == typeof(PO_PACK_LIST_DETAIL_MC) ||
                    typeof(T) == typeof(PO_RECEIVING_HISTORY_MC))
                {
                    // The PO query binds both PoDate and the comma-split CompanyCodes list, parsed
                    // the same way as in Upload.
                    var qry = GetPoSql<T>(offset, threshold);
                    return
                        conn.Query<T>(
                            qry,
                            new { PoDate = this.Config.PurchaseOrderDateFilter, CompanyCodes = this.Config.CompanyCode.Replace(" ", "").Split(',') });
                }
            }
            var sql = GetSelectSql<T>(offset, threshold);
            return
                conn.Query<T>(
                    sql,
                    new { CompanyCodes = this.Config.CompanyCode.Replace(" ", "").Split(',') });
        }

        private static bool HasCompanyCode<T>()
        {
            // True when T has a public property named exactly Company_Code. That decides whether
            // any of the queries emit the company filter.
            return typeof(T).GetProperty("Company_Code") != null;
        }

        /// <summary>
        /// Builds a SQL Server paging query for purchase order records filtered by the purchase order date.
        /// </summary>
        /// <typeparam name="T">The entity type whose name is the table name.</typeparam>
        /// <param name="offset">0-based offset of results to return</param>
        /// <param name="threshold">number of records to return</param>
        /// <returns>The SQL query text.</returns>
        public static string GetPoSql<T>(
            int offset,
            int threshold)
            where T : class
        {
            // Columns are prefixed with the d alias, so joining to the header table aliased h does
            // not make shared column names such as PO_Number ambiguous.
            var type = typeof(T);
            string tableName = type.Name;
            var props = type.GetProperties();
            string columns = string.Join(", ", props.Select(p => $"d.{p.Name}"));

            // Explicit ORDER BY fields from UniqueIdentifierAttribute properties
            var orderCols = props
                .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute)))
                .Select(p => $"d.{p.Name}")
                .ToArray();

            // SQL Server requires ORDER BY for OFFSET/FETCH, and ordering by the unique-identifier
            // columns keeps page boundaries stable between queries. The order follows
            // GetProperties, not the name sort in ResolveUniqueValueForObject.
            if (!orderCols.Any())
            {
                throw new InvalidOperationException(
                    $"No properties are marked with {nameof(UniqueIdentifierAttribute)}.");
            }

            string orderByClause = string.Join(", ", orderCols);

            // The header table filters on its own PO_Date_List1. Detail and packing-list tables
            // instead join the header on PO_Number and Company_Code and filter on the header's
            // date. The comparison is strictly greater than @PoDate.
            if (tableName == "PO_PURCHASE_ORDER_HEADER_MC")
            {
                return $@"SELECT {columns} FROM {tableName} d WITH (NOLOCK)
                   WHERE d.PO_Date_List1 > @PoDate
                   {(HasCompanyCode<T>() ? " AND d.Company_Code IN @CompanyCodes" : string.Empty)}
                   ORDER BY {orderByClause}
                   OFFSET {offset} ROWS FETCH NEXT {threshold} ROWS ONLY";
            }

            // With offset 2000 and threshold 1000, the query ends "OFFSET 2000 ROWS FETCH NEXT
            // 1000 ROWS ONLY". That is the third page in Upload's loop.
            return $@"SELECT {columns} FROM {tableName} d WITH (NOLOCK)
                   JOIN PO_PURCHASE_ORDER_HEADER_MC h WITH (NOLOCK) ON h.PO_Number = d.PO_Number AND h.Company_Code = d.Company_Code
                   WHERE h.PO_Date_List1 > @PoDate
                   {(HasCompanyCode<T>() ? " AND d.Company_Code IN @CompanyCodes" : string.Empty)}
                   ORDER BY {orderByClause}
                   OFFSET {offset} ROWS FETCH NEXT {threshold} ROWS ONLY";
        }

        /// <summary>
        /// Builds a SQL Server paging query selecting every property of the entity type as a column.
        /// </summary>
        /// <typeparam name="T">The entity type whose name is the table name.</typeparam>
        /// <param name="offset">0-based offset of results to return</param>
        /// <param name="threshold">number of records to return</param>
        /// <returns>The SQL query text.</returns>
        public static string GetSelectSql<T>(
            int offset,
            int threshold)
            where T : class
        {
            // Same shape as GetPoSql but without a table alias or join, since only one table is
            // read.
            var type = typeof(T);
            string tableName = type.Name;
            var props = type.GetProperties();
            string columns = string.Join(", ", props.Select(p => p.Name));

            // Explicit ORDER BY fields from UniqueIdentifierAttribute properties
            var orderCols = props
                .Where(p => Attribute.IsDefined(p, typeof(UniqueIdentifierAttribute)))
                .Select(p => p.Name)
                .ToArray();

            // Without marked properties there is nothing to order by, so building the query fails,
            // and Upload catches that and logs it.
            if (!orderCols.Any())
            {
                throw new InvalidOperationException(
                    $"No properties are marked with {nameof(UniqueIdentifierAttribute)}.");
            }

            string orderByClause = string.Join(", ", orderCols);

            // The WHERE clause is present only when the type has Company_Code. Otherwise the whole
            // table is paged for every company.
            return $@"SELECT {columns} FROM {tableName} WITH (NOLOCK)
{(HasCompanyCode<T>() ? " WHERE Company_Code IN @CompanyCodes" : string.Empty)}
ORDER BY {orderByClause}
OFFSET {offset} ROWS FETCH NEXT {threshold} ROWS ONLY";
        }

        /// <inheritdoc />
        protected override async Task UploadAsZipFiles(object[] objs)
        {
            // A null array is rejected, while an empty array returns before any file is posted.
            // That lets Upload pass fully filtered pages through unchecked.
            if (objs == null)
            {
                throw new ArgumentNullException(nameof(objs));
            }

            var count = objs.Length;

            if (count == 0)
            {
                return;
            }

            // The type name comes from the first element, so each call is expected to carry one
            // entity type. Upload's page arrays and deletion arrays both meet this.
            var typeName = objs.First().GetType().Name;

            try
            {
                this.Log.Info($"Uploading {count} objects of type {typeName} to SDB.");

                var sw = Stopwatch.StartNew();

                var zip = this.ZipToJson(objs);

                // The zipped JSON is posted as a file first, and the returned id links that file
                // in the SetUploadedFile record.
                var uploadFileId = await this.PostFile("items.json.zip", zip);

                // The registration records the zip size, object count, type name and UTC time. It
                // always marks the upload as SendDeltas, whatever Config.StreamUploadMode is.
                await this.PostInternal(
                    "SetUploadedFile",
                    new ProcessCache
                    {
                        OrganizationId = this.OrganizationId,
                        SizeInBytes = zip.Length,
                        ObjectName = typeName,
                        UploadFileId = uploadFileId,
                        UploadDateUtc = DateTime.UtcNow,
                        Count = count,
                        StreamUploadMode = StreamUploadMode.SendDeltas
                    });
                sw.Stop();
                this.Log.Info($"Finished uploading objects of type {typeName}.");
            }
            catch (Exception ex)
            {
                this.Log.Error($"An error occurred when trying to upload objects of type {typeName}.", ex);
                // The rethrow makes Upload's loop stop at the first failed page, so later pages
                // and acceptance of change results do not run for this type.
                throw;
            }
        }
    }
}
