/*
 * Refreshes the cached AP invoice data and, on request, the cached invoice line details. It also
 * reads AP company parameter rows and supplies a base class for form-driven actions.
 * RefreshCacheInvoiceHandler deserializes the action input and runs the invoice refresh first. If
 * that succeeds and the line-details flag is true, it hands the invoice handler's GetData() result
 * to a line-details refresh and merges both outputs into one success payload. The
 * company-parameters DataReader queries APCO for the configured companies, filling in defaults and
 * trimming one column. FormBasedActionHandler opens a connection and transaction, lets a subclass
 * build and run a form, and commits only when the subclass returns its success type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ChangeAndDeletionTooling;
using Dapper;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ap.v2.invoices._Model;
using Velrilin.Attachments.Vista.ap.v2.invoice_line_details;
using Velrilin.Core; 
using Velrilin.Core.InterfaceSystem; 
using Velrilin.Attachments.Vista.shared.refresh_cache;
namespace Velrilin.Attachments.Vista.ap.v2.invoices._Model
{
    /// <summary>
    /// Filter input for an invoice cache refresh. Vendor and APRef both narrow by company, so each
    /// needs APCo alongside it.
    /// </summary>
    public class RefreshCacheInvoiceInput : IRefreshCacheInput
    {
        public int? APCo
        {
            get;
            set;
        }
        public int? Vendor
        {
            get;
            set;
        }
        public string APRef
        {
            get;
            set;
        }
        /// <summary>
        /// Read from the "__RefreshInvoiceLineDetailsEndpoint" key. Null and false both skip the
        /// line-details refresh; only true runs it.
        /// </summary>
        [JsonProperty("__RefreshInvoiceLineDetailsEndpoint")]
        public bool? RefreshInvoiceLineDetailsEndpoint
        {
            get;
            set;
        }
        /// <summary>
        /// Bound from "__EnableRefreshCacheDeleteDetection" and defaults to false when the key is
        /// absent.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords
        {
            get;
            set;
        }
        /// <summary>
        /// Returns (isValid, message, offending field name). A connection must be supplied whenever
        /// Vendor or a non-empty APRef is set, because both checks query through it. Vendor is
        /// checked before APRef, so when both are wrong only the vendor error is reported.
        /// </summary>
        public (bool, string, string) Validate(System.Data.IDbConnection connection = null)
        {
            if (Vendor.HasValue)
            {
                if (APCo == null)
                {
                    return (false, "APCo needed to filter by Vendor", nameof (APCo));
                }
            
                // A vendor number counts only if it exists in the vendor group of company APCo.
                // For example, APCo=1 and Vendor=500 pass only when APVM holds vendor 500 under
                // HQCO 1's VendorGroup.
                var vendor = connection.QueryFirstOrDefault(
                    @"SELECT TOP 1 1
                    FROM APVM ap WITH (NOLOCK)
                    JOIN HQCO hq 
                       ON ap.VendorGroup = hq.VendorGroup
                    WHERE
                        hq.HQCo = @APCo AND
                        ap.Vendor = @Vendor"
                    , new {
                        APCo = APCo,
                        Vendor = Vendor,
                    }
                ) != null;
                if (!vendor)
                {
                    return (false, $"Invalid Vendor {Vendor}", nameof (Vendor));
                }
            }

            // An empty APRef is treated the same as a missing one and skips this check entirely.
            if (!String.IsNullOrEmpty(APRef))
            {
                if (APCo == null)
                {
                    return (false, "APCo needed to filter by APRef", nameof (APCo));
                }
            
                // The APRef must already exist in APTH for the same company; any one matching row
                // is enough.
                var apRef = connection.QueryFirstOrDefault(
                    @"SELECT TOP 1 1
                        FROM APTH WITH(NOLOCK)
                        WHERE APCo = @APCo AND APRef = @APRef"
                    , new {
                        APCo = APCo,
                        APRef = APRef,
                    }
                ) != null;
                if (!apRef)
                {
                    return (false, "Invalid APRef " + APRef, "APRef");
                }
            }

            return (true, String.Empty, String.Empty);
        }
    }
}
namespace Velrilin.Attachments.Vista.ap.v2.invoices.refresh_cache
{
    internal class RefreshCacheInvoice : RefreshCacheHandlerBase<RefreshCacheInvoiceInput>
    {
        public RefreshCacheInvoice(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            IAppNetworkExplorerClient appNetworkExplorerClient)
            : base(
                systemConfig: systemConfig,
                logger: logger,
                organizationContext: organizationContext,
                dataObjectChangeDetectorProvider:
                    dataObjectChangeDetectorProvider,
                httpClientFactory: httpClientFactory)
        {
            // Supplies the base class with its reader and the cache endpoint path it refreshes,
            // "vista/ap/2/invoices".
            _refreshCacheDataReader = new DataReader(systemConfig: systemConfig,
                logger: logger,
                config: null,
                httpClientFactory: httpClientFactory,
                appNetworkExplorerClient: appNetworkExplorerClient, 
                organizationContext: organizationContext);
            _objectCacheEndpoint = "vista/ap/2/invoices";
        }
    }
    /// <summary>
    /// Runs the invoice refresh and, optionally, the line-details refresh as one queued action,
    /// returning their outputs together.
    /// </summary>
    public class RefreshCacheInvoiceHandler : ActionHandlerBase
    {
        private readonly RefreshCacheInvoice _refreshCacheInvoice;
        private readonly IDataObjectChangeDetectorProvider
            _dataObjectChangeDetectorProvider;
        private readonly IHttpClientFactory _httpClientFactory;

        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        public RefreshCacheInvoiceHandler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            IAppNetworkExplorerClient appNetworkExplorerClient)
            : base(systemConfig: systemConfig,
                logger: logger,
                organizationContext: organizationContext)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
            _httpClientFactory = httpClientFactory;

            _appNetworkExplorerClient = appNetworkExplorerClient;
            _refreshCacheInvoice = new RefreshCacheInvoice(systemConfig: systemConfig,
                logger: logger,
                organizationContext: organizationContext,
                dataObjectChangeDetectorProvider: dataObjectChangeDetectorProvider,
                httpClientFactory: httpClientFactory,
                appNetworkExplorerClient: appNetworkExplorerClient);
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            // The input is deserialized here only to read the line-details flag; the invoice
            // handler receives the whole action instance and reads its own copy.
            var input = JsonConvert.DeserializeObject<RefreshCacheInvoiceInput>(actionInstance.InputJson);

            var invoiceResult = await _refreshCacheInvoice.HandleQueuedActionAsync(
                actionInstance: actionInstance,
                cancellationToken: cancellationToken
            );
            // Any non-successful invoice outcome is passed back unchanged and the line details are
            // never attempted.
            if (invoiceResult.Type != QueuedActionHandlerOutcomeType.Successful)
            {
                return invoiceResult;
            }

            // `as` yields null if the outcome data is not a SuccessOutput, and Invoices is then
            // left null.
            var invoiceOutput = invoiceResult.Data as SuccessOutput;

            var resultData = new RefreshCacheInvoiceSuccessOutput()
            {
                Invoices = invoiceOutput
            };

            if (input.RefreshInvoiceLineDetailsEndpoint != true)
            {
                return QueuedActionHandlerOutcome.Successful(data: resultData, cacheChanges: null);
            }


            // Built per call from the invoice handler's GetData(), which is reached only after the
            // invoice refresh has succeeded.
            var invoiceLineDetailsHandler = new RefreshCacheInvoiceLineDetails(
                systemConfig: this.SystemConfig,
                logger: this.Logger,
                organizationContext: this.OrganizationContext,
                dataObjectChangeDetectorProvider: _dataObjectChangeDetectorProvider,
                httpClientFactory: _httpClientFactory,
                appNetworkExplorerClient: _appNetworkExplorerClient,
                _refreshCacheInvoice.GetData());

            var detailsResult = await invoiceLineDetailsHandler.HandleQueuedActionAsync(
                actionInstance: actionInstance,
                cancellationToken: cancellationToken
            );
            // A line-details failure becomes a failed action carrying the details data as text, so
            // the invoice success output is not returned.
            if (detailsResult.Type != QueuedActionHandlerOutcomeType.Successful)
            {
                return ActionFailed(detailsResult.Data.ToString(),
                    "RefreshInvoiceLineDetailsEndpoint", "Unexpected Error");
            }


            var detailsOutput = detailsResult.Data as SuccessOutput;

            resultData.InvoiceLineDetails = detailsOutput;

            return QueuedActionHandlerOutcome.Successful(data: resultData, cacheChanges: null);
        }
    }

    public class RefreshCacheInvoiceSuccessOutput
    {
        public SuccessOutput Invoices { get; set; }
        /// <summary>
        /// Left out of the serialized result when the line details were not refreshed.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SuccessOutput InvoiceLineDetails { get; set; }
    }
}
namespace Velrilin.Attachments.Vista.ap.v2.company_parameters
{
    /// <summary>
    /// Reads the APCO parameter row for each company in the squashed company config.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config)
            : base(systemConfig: systemConfig, logger: logger)
        {
        }

        /// <summary>
        /// Rows are yielded lazily, so the connection opened here stays open until the caller
        /// finishes or abandons enumeration.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company number is wrapped so the query helper can expand @APCo_List into an
                // IN list.
                var companies = companyConfigSquashed.Companies.Select(a =>
                    new DbConnectionExtensions.InClauseValue()
                    {
                        Value = a
                    }).ToList();

                const int queryTimeInSeconds = 60;
                const string query = @"
                    SELECT *
                    FROM APCO WITH (NOLOCK)
                    WHERE APCo in (@APCo_List)
                    ORDER BY APCo
                    ";
                var queryArguments = new Dictionary<string, object>
                {
                    ["@APCo_List"] = companies
                };
                // These properties are added with the listed default values only when the query
                // result lacks them.
                var extraFieldsToApply = new List<JProperty>
                {
                    new JProperty("APRefCaseInsensitiveYN", "N"),
                    new JProperty("APUIAutoReadyYN", "Y"),
                    new JProperty("WarnExistsOnPOSL", "Y"),
                    new JProperty("UseSecureFilePathYN", "N"),
                    new JProperty("PRVendorUpdateYN", "N"),
                    new JProperty("PRVendorAddYN", "N")
                };
                // RetHoldCode has trailing whitespace trimmed when its value is a string; other
                // columns pass through as read.
                var propertyProcessors =
                    new Dictionary<string, Func<JProperty, JProperty>>
                    {
                        ["RetHoldCode"] =
                            DbConnectionExtensions.TrimRightIfString
                    };

                var rows = conn.QueryForJObjectWithCustomFields(
                    sql: query,
                    parameters: queryArguments,
                    propertiesToAddIfNotSelected: extraFieldsToApply,
                    propertyOperations: propertyProcessors,
                    timeout: queryTimeInSeconds);

                foreach (var row in rows)
                {
                    yield return row;
                }
            }
        }
    }
}
namespace Velrilin.Attachments.Vista.ap.v2.company_parameters._Models
{
    /// <summary>
    /// Holds the company GL, CM company, CM account and retainage pay type numbers as integers.
    /// </summary>
    internal class APCompanyParameters
    {
        public int GLCo { get; set; }
        public int CMCo { get; set; }
        public int CMAcct { get; set; }
        public int RetPayType { get; set; }
    }
}
namespace Velrilin.Attachments.Vista.ActionProcessor
{
    /// <summary>
    /// Template for actions that run a form inside one SQL transaction. Subclasses supply the form,
    /// the handling step and an optional input hook.
    /// </summary>
    public abstract class FormBasedActionHandler<TSuccess> : ActionHandlerBase
       where TSuccess : class
    {
        protected abstract Task<FormResult<TSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(
            Form form, IDbTransaction transaction, JObject inputObject);

        protected abstract Form CreateForm(IDbTransaction transaction);

        protected virtual void BeforeFormHandle(JObject inputJObject)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            // Parsing happens outside the try block, so malformed input JSON throws from this
            // method instead of becoming a Failed outcome.
            var inputJObject = JObject.Parse(actionInstance.InputJson);
            try
            {
                // Runs before any connection is opened, letting a subclass reshape the input the
                // form handler will see.
                BeforeFormHandle(inputJObject);
                using (var conn = new SqlConnection(SystemConfig.ConnectionString))
                {
                    await conn.OpenAsync(cancellationToken);
                    using (var trans = conn.BeginTransaction())
                    {
                        var form = CreateForm(transaction: trans);
                        var result = await HandleQueuedActionAsync(
                            form: form,
                            transaction: trans,
                            inputObject: inputJObject);

                        // Commit happens only on success. On the error path the transaction is
                        // disposed uncommitted, which rolls back any form writes.
                        if (result.Output is TSuccess success)
                        {
                            trans.Commit();
                            return QueuedActionHandlerOutcome.Successful(
                                data: success, cacheChanges: result.CacheChanges);                            
                        }
                        if (result.Output is ActionErrorResponseV1 error)
                        {
                            return QueuedActionHandlerOutcome.Failed(
                                    data: error);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception from opening, form creation, handling or commit is logged and
                // returned as a failed outcome rather than rethrown.
                Logger.Error("An error occurred when handling the action.", exc);
                return QueuedActionHandlerOutcome.Failed(exc.ConvertToActionErrorResponse());
            }
            // Reached only when the result's output matches neither the success type nor
            // ActionErrorResponseV1; it is outside the try, so it is not caught.
            throw new InvalidOperationException(message: "Unhandled output type.");
        }

        /// <summary>
        /// Wraps a success with its cache changes; a null success is rejected here rather than
        /// later.
        /// </summary>
        protected FormResult<TSuccess, ActionErrorResponseV1> Success(TSuccess success,
            Dictionary<string, List<CacheChange>> cacheChanges)
        {
            if (success == null) throw new ArgumentNullException(nameof(success));
            return new FormResult<TSuccess, ActionErrorResponseV1>(output: success, cacheChanges: cacheChanges);
        }

        protected FormResult<TSuccess, ActionErrorResponseV1> Failed(ActionErrorResponseV1 error)
        {
            if (error == null) throw new ArgumentNullException(nameof(error));
            return new FormResult<TSuccess, ActionErrorResponseV1>(error);
        }

        /// <summary>
        /// The three error helpers return a result whose error code is preset and can be extended
        /// by chaining, e.g. NotFound().WithError("APRef", "no invoice").
        /// </summary>
        protected ActionErrorV1FormResult<TSuccess> BadRequest()
        {
            return new ActionErrorV1FormResult<TSuccess>(
                new ActionErrorResponseV1()
                {
                    Code = "Bad Request"
                }
            );
        }
        protected ActionErrorV1FormResult<TSuccess> NotFound()
        {
            return new ActionErrorV1FormResult<TSuccess>(
                new ActionErrorResponseV1()
                {
                    Code = "Not Found"
                }
            );
        }
        protected ActionErrorV1FormResult<TSuccess> UnexpectedError()
        {
            return new ActionErrorV1FormResult<TSuccess>(
                new ActionErrorResponseV1()
                {
                    Code = "Unexpected Error"
                }
            );
        }       

        /// <summary>
        /// The key is resolved as a JSON path by SelectToken but removed as a direct property name.
        /// Child values overwrite same-named parent properties: {"a":1,"x":{"a":2,"b":3}} with key
        /// "x" becomes {"a":2,"b":3}.
        /// </summary>
        protected void FlattenPropertyAndRemoveIfPresent(JObject obj, string key)
        {
            if (obj == null) throw new ArgumentNullException(paramName: nameof(obj));
            if (key == null) throw new ArgumentNullException(paramName: nameof(key));

            var child = obj.SelectToken(key);
            // A missing key is a no-op. An explicit JSON null is a JValue, not a C# null, so it
            // falls through to the exception below.
            if (child == null)
            {
                return;
            }
            if (child is JObject childJObject)
            {
                // The property list is copied first so the child's properties can be enumerated
                // while they are assigned into the parent.
                var propertiesToFlatten = childJObject.Properties().ToList();
                foreach (var prop in propertiesToFlatten)
                {
                    obj[prop.Name] = prop.Value;
                }

                obj.Remove(key);
                return;
            }
            throw new ArgumentException(@"Child value is not a JObject.");
        }

        /// <summary>
        /// Moves every top-level property whose name starts with lowercase "ud" into a
        /// "__custom_fields" object. For example, {"APCo":1,"udColor":"red"} becomes
        /// {"APCo":1,"__custom_fields":{"udColor":"red"}}.
        /// </summary>
        protected void MoveUserDefinedFieldsToCustomFieldsForCacheWrite(JObject jObject)
        {
            // Names are collected into an array before any removal, so the object is not modified
            // while its properties are being enumerated.
            var userDefinedColumns = jObject.Properties()
                .Where(s => s.Name.StartsWith("ud"))
                .Select(s => s.Name)
                .ToArray();
            // With no matching properties, no "__custom_fields" entry is added at all.
            if (!userDefinedColumns.Any())
            {
                return;
            }

            var customFields = new JObject();
            foreach (var column in userDefinedColumns)
            {
                customFields[column] = jObject[column];
                jObject.Remove(column);
            }

            // Replaces any existing "__custom_fields" value rather than merging into it.
            jObject["__custom_fields"] = customFields;
        }

        protected FormBasedActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// Holds either a success or an error in an untyped Output, which callers tell apart with
        /// type tests. The error constructor leaves CacheChanges null.
        /// </summary>
        protected class FormResult<T1, TError>
        where T1 : class
        where TError : class
        {            
            public object Output { get; }
            public object CacheChanges { get; }
            internal FormResult(T1 output, object cacheChanges)
            {
                Output = output ?? throw new ArgumentNullException(nameof(output));
                CacheChanges = cacheChanges;
            }
            internal FormResult(TError error)
            {
                Output = error ?? throw new ArgumentNullException(nameof(error));
            }
        }

        protected class ActionErrorV1FormResult<T1> : FormResult<T1, ActionErrorResponseV1>
            where T1 : class
        {
            /// <summary>
            /// Typed view of the base output; the cast holds because the only constructor passes an
            /// ActionErrorResponseV1.
            /// </summary>
            public new ActionErrorResponseV1 Output => (ActionErrorResponseV1)base.Output;
            internal ActionErrorV1FormResult(ActionErrorResponseV1 error)
            :base(error)
            {

            }

            /// <summary>
            /// Each WithError overload appends to the error list and returns the same instance, so
            /// calls can be chained.
            /// </summary>
            public ActionErrorV1FormResult<T1> WithError(string errorText)
            {
                Output.Errors.Add(new ActionError()
                {
                    Text = errorText
                });
                return this;
            }
            
            public ActionErrorV1FormResult<T1> WithError(string source, string errorText)
            {
                // The collection initializer adds the source to the error's existing Source list
                // instead of assigning a new list.
                Output.Errors.Add(new ActionError()
                {
                    Source = { source},
                    Text = errorText
                });
                return this;
            }

            public ActionErrorV1FormResult<T1> WithError(
                IEnumerable<string> sources, string errorText)
            {
                // The sources are copied with ToList, so later changes to the caller's sequence do
                // not affect the recorded error.
                Output.Errors.Add(new ActionError()
                {
                    Source = sources.ToList(),
                    Text = errorText
                });
                return this;
            }
        }
    }
}
