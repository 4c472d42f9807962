/*
 * Shared base for queued action handlers. It holds the system configuration, logger and
 * organization context, and runs record validators, keeping their combined message in ErrorText.
 * It also streams collections as a JSON array to the data cache sync endpoint with an HTTP PUT,
 * reads company group rows from the HQCO table through Dapper, and builds failed outcomes that
 * first roll back a caller's transaction. Subclasses implement HandleQueuedActionAsync and call
 * these helpers, and they must dispose any connection they get from GetOpenConnection.
 * CacheChange, also defined here, is a JSON shape for one cache operation.
 */
using System;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using System.Threading.Tasks;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.DownloadValidators;
using Velrilin.Attachments.Vista.ActionProcessor.DatabaseAccessors;
using PriviNia.Core;
using Velrilin.Core.InterfaceSystem;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Velrilin.Attachments.Vista.CacheWriter;
using System.Net.Http;
using System.IO;
using Dapper;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public abstract class ActionHandlerBase : IQueuedActionHandler
    {
        /// <summary>
        /// The asynchronous entry point that each concrete handler must supply.
        /// </summary>
        public abstract Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);

        /// <summary>
        /// Set by ValidateRecordAsync to the joined validator messages; nothing here clears it, so
        /// after a passing validation it still holds the last failure text.
        /// </summary>
        protected string ErrorText { get; set; }

        public ViewpointSystemConfig SystemConfig { get; }

        public GnetLogger.ILogger Logger { get; }
        public IOrganizationContext OrganizationContext { get; }

        /// <summary>
        /// Built in the constructor from the same connection string that GetOpenConnection uses; it
        /// has a setter, so it can be replaced after construction.
        /// </summary>
        public ViewpointDatabaseMutator DatabaseMutator { get; set; }

        /// <summary>
        /// Not cached: every read runs GetViewpointCompanyConfigurations, which opens a connection
        /// and reads the whole HQCO table again.
        /// </summary>
        protected CompanyConfigSquashed CompanyConfigSquashed { get => GetViewpointCompanyConfigurations(); }

        protected ActionHandlerBase(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, IOrganizationContext organizationContext)
        {
                // The null checks run before DatabaseMutator is built, so a null systemConfig
                // throws ArgumentNullException instead of failing on ConnectionString.
                SystemConfig = systemConfig ?? throw new ArgumentNullException(nameof(systemConfig));
                Logger = logger ?? throw new ArgumentNullException(nameof(logger));
                OrganizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));            
            DatabaseMutator = new ViewpointDatabaseMutator(systemConfig.ConnectionString, logger);
                    
        }

        /// <summary>
        /// Synchronous path that reports failure without looking at the action; a handler that
        /// works synchronously has to override it.
        /// </summary>
        public virtual QueuedActionHandlerOutcome HandleQueuedAction(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            return QueuedActionHandlerOutcome.Failed();
        }

        /// <summary>
        /// Params overload; the cast selects the IEnumerable overload below instead of calling this
        /// one again.
        /// </summary>
        protected Task<bool> ValidateRecordAsync<T>(T obj, params IDownloadValidator<T>[] downloadValidators) => ValidateRecordAsync(obj, (IEnumerable<IDownloadValidator<T>>)downloadValidators);

        protected async Task<bool> ValidateRecordAsync<T>(T obj, IEnumerable<IDownloadValidator<T>> downloadValidators)
        {
            // An array is used as is; any other sequence is materialised once so it is not
            // enumerated twice.
            var validators = downloadValidators as IDownloadValidator<T>[] ?? downloadValidators?.ToArray();
            if (downloadValidators != null)
            {
                var results = new List<ValidationResult>();

                foreach (var v in validators)
                {
                    // Validators run one after another, each awaited before the next starts, and
                    // all their results are collected.
                    results.AddRange(await v.ValidateAsync(obj));
                }

                // Any single result counts as a failure. For example, results for members Name and
                // Code become two lines, "msg (member Name)" and "msg (member Code)", in
                // ErrorText; the text is logged and true is returned. So true means the record did
                // not pass, and false means there were no results or no validators.
                if (results.Any())
                {
                    ErrorText = String.Join(Environment.NewLine, results.Select(r => r.ErrorMessage + " (member " + r.MemberName + ")"));
                    Logger.Error(
                        $"An error occurred when trying to upsert an object of type {typeof(T).Name} : {ErrorText}");
                    return true;                  
                }
            }
            return false;
        }

        protected async Task<HttpResponseMessage> UpsertToDataCache(HttpClient client, DataObjectPath dataObjectPointer, IEnumerable<Object> dataToPush, OperationOrigin origin = OperationOrigin.PartnerApp)
        {
            // build our query URL
            var dataObjectCode = dataObjectPointer.DataObjectCode;
            // The path is built from the organization's UrlPart and the data object's partner
            // system, interface code, version and object code; origin is sent as the enum's
            // integer value.
            var queryUrl = $@"appnetwork/subscribers/{OrganizationContext.GetOrganization().UrlPart}/{dataObjectPointer.PartnerSystemCode}/{dataObjectPointer.SystemInterfaceCode}" + $@"/{dataObjectPointer.SystemInterfaceVersion}" + $@"/data/{dataObjectCode}/cache/sync?origin={(int)origin}";

            // create a streaming body model
            var bodyModel = new PushStreamContent((stream, content, context) =>
            {
                // Disposing the writers at the end of the callback closes the request stream,
                // which is what ends the pushed body.
                using (var sw = new StreamWriter(stream))
                using (var jsonWriter = new JsonTextWriter(sw))
                {
                    var hadItems = false;
                    jsonWriter.WriteStartArray();
                    // Each item is serialized on its own and written raw, with a comma before
                    // every item but the first: two items give [{...},{...}] and none give [].
                    // dataToPush is enumerated only when this callback runs, while the request
                    // body is being sent.
                    foreach (var txn in dataToPush)
                    {
                        if (hadItems)
                        {
                            jsonWriter.WriteRaw(",");
                        }
                        else
                        {
                            hadItems = true;
                        }
                        //writes next json to textbuffer
                        jsonWriter.WriteRaw(JsonConvert.SerializeObject(txn));
                    }
                    jsonWriter.WriteEndArray();
                }
            }, "application/json");

            // make our API call
            var res = await client.PutAsync(queryUrl, bodyModel).ConfigureAwait(false);
            // The response is returned as is; checking its status and disposing it are left to the
            // caller.
            return res;
        }

        protected static object GetPropValue(object src, string propName)
        {
            // Returns null when the runtime type has no public property with that name; a null src
            // throws.
            return src.GetType().GetProperty(propName)?.GetValue(src, null);
        }

        protected HQCoRecord[] GetCompanyGroupConfigurations()
        {
            using var conn = GetOpenConnection();

            // Reads every row; WITH (NOLOCK) reads without shared locks, so rows from uncommitted
            // transactions can appear.
            var output = conn.Query<HQCoRecord>("SELECT * FROM [HQCO] WITH (NOLOCK)");
            return output.ToArray();
        }

        protected HQCoRecord GetCompanyGroupConfiguration(int? hqco)
        {
            using var conn = GetOpenConnection();

            // Opens a connection just for this lookup and disposes it when the method returns.
            return GetCompanyGroupConfiguration(hqco, conn);
        }

        protected HQCoRecord GetCompanyGroupConfiguration(
            int? hqco,
            IDbConnection connection,
            IDbTransaction transaction = null)
        {
            // Returns the first matching row, or null when no row matches; the optional
            // transaction lets the query run inside a transaction the caller already has open on
            // the same connection.
            return connection.QueryFirstOrDefault<HQCoRecord>("SELECT * FROM [HQCO] WITH (NOLOCK) WHERE HQCo = @HQCo", new { HQCo = hqco }, transaction);
        }

        /// <summary>
        /// The returned connection is already open and belongs to the caller, who must dispose it.
        /// </summary>
        protected SqlConnection GetOpenConnection() {
            var conn = new SqlConnection(SystemConfig.ConnectionString);
            conn.Open();

            return conn;
        }

        private CompanyConfigSquashed GetViewpointCompanyConfigurations()
        {
            var configs = GetCompanyGroupConfigurations();

            // Projects each HQCO column into its own array in row order, so index i in every array
            // refers to the same company row; with no rows, every array is empty.
            var c = new CompanyConfigSquashed
            {
                Companies = configs.Select(x => x.HQCo).ToArray(),
                CustomerGroups = configs.Select(x => x.CustGroup).ToArray(),
                VendorGroups = configs.Select(x => x.VendorGroup).ToArray(),
                PhaseGroups = configs.Select(x => x.PhaseGroup).ToArray(),
                MaterialGroups = configs.Select(x => x.MatlGroup).ToArray(),
                ContactGroups = configs.Select(x => x.ContactGroup).ToArray(),
                TaxGroups = configs.Select(x => x.TaxGroup).ToArray(),
                ShopGroups = configs.Select(x => x.ShopGroup).ToArray(),
                EMGroups = configs.Select(x => x.EMGroup).ToArray()
            };

            return c;
        }

        protected virtual string GetUsername()
        {
            using var conn = GetOpenConnection();
            // SUSER_SNAME() returns the login name of the current connection, so this reports the
            // account that ConnectionString signs in as.
            return conn.ExecuteScalar<string>("Select SUSER_SNAME()");
        }

        public QueuedActionHandlerOutcome ActionFailed(string message, string source = "", string errorCode = "Unexpected Error")
        {
            // Every overload ends in the last one; the overloads without a transaction pass null,
            // so no rollback happens.
            return ActionFailed(null, message, source, errorCode);
        }
        public QueuedActionHandlerOutcome ActionFailed(IDbTransaction transaction, string message, string source = "", string errorCode = "Unexpected Error")
        {
            return ActionFailed(transaction, new List<ActionError>
            {
                new ActionError
                {
                    // Collection initializer: source is added to the existing Source collection,
                    // not assigned as a new one, so the default empty string still becomes one
                    // entry.
                    Source = {source},
                    Text = message
                }
            }, errorCode);
        }
        public QueuedActionHandlerOutcome ActionFailed(List<ActionError> errors, string errorCode = "Unexpected Error")
        {
            return ActionFailed(null, errors, errorCode);
        }
        public QueuedActionHandlerOutcome ActionFailed(IDbTransaction transaction, List<ActionError> errors, string errorCode = "Unexpected Error")
        {
            // Rolls back the caller's transaction before the failure is built, so the work done in
            // it is undone; the transaction is not disposed here.
            if (transaction != null)
            {
                transaction.Rollback();
            }

            // The error code and error list travel inside an ActionErrorResponseV1 carried by the
            // failed outcome.
            return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
            {
                Code = errorCode,
                Errors = errors
            });
        }
    }

    /// <summary>
    /// Serialized shape of one cache change with lowercase JSON names; "data" is left out of the
    /// JSON when Data is null.
    /// </summary>
    public class CacheChange
    {
        [JsonProperty("operation")]
        public string Operation { get; set; }


        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "data")]
        public Newtonsoft.Json.Linq.JObject Data { get; set; }

        /// <summary>
        /// Member names are lowercase, so ToString() gives text such as "upsert".
        /// </summary>
        public enum Operations
        {
            insert,
            update,
            upsert,
            delete,
        }
    }
}
