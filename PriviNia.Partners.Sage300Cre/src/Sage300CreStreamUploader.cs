/*
 * Pulls Sage 300 CRE data over ODBC and uploads it as mapped model objects. RunUploader first sets
 * up the logger and an ODBC client from the Timberline and Pervasive config options. It then runs
 * StreamUpload, logging and rethrowing anything that call throws. UploadSageObjects handles one
 * source-to-model type pair: it runs a query delegate, maps the results with Sage300CreMapper and
 * passes them to UploadAsZipFiles. Query failures and exceptions there are collected in Errors
 * instead of thrown, and because the method writes to SageLogger it must run after RunUploader has
 * set that property.
 */
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Odbc;
using PriviNia.Partners.Sage300Cre.Odbc.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage300Cre
{
    [ServiceRunner("Sage300CreStreamUploader - Connector App", typeof(Sage300CreStreamUploadConfig))]
    public partial class Sage300CreStreamUploader : Processors.ServiceRunners.Upload.ConnectorUploadServiceRunner<Sage300CreStreamUploadConfig>
    {
        /// <summary>
        /// Assigned in RunUploader and null until then.
        /// </summary>
        private ISage300CreOdbcClient OdbcClient { get; set; }

        private Sage300CreLogger SageLogger { get; set; }

        /// <summary>
        /// Holds failed query responses and wrapped exceptions from UploadSageObjects, and entries
        /// accumulate across calls on one instance.
        /// </summary>
        private List<IOdbcQueryErrorResponse> Errors { get; set; } = new List<IOdbcQueryErrorResponse>();

        [ImportingConstructor]
        public Sage300CreStreamUploader([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator, [Import("jobId")] Guid jobId)
           : base(serviceConfiguration, jobId, apiCommunicator, "Sage300Cre")
        {

        }

        public override async Task RunAsync()
        {
            await RunUploader();
        }

        /// <summary>
        /// A caller-supplied logger replaces the default one, whose verbosity comes from the stream
        /// upload debug options.
        /// </summary>
        public async Task RunUploader(Sage300CreLogger logger = null)
        {
            SageLogger = logger ?? new Sage300CreLogger(Log, "Sage300CreStreamUploaderLog", Config.Sage300CreStreamUploadDebugOptions.VerboseLogging);

            SageLogger.SageDebug("Constructing Sage300CreOdbcClient with:");
            // Connection strings are logged only as set or not set, while the path and database
            // names are logged as their values.
            SageLogger.SageDebug($"Config.TimberlineConnectionString: {(string.IsNullOrEmpty(Config.TimberlineConfigOptions?.TimberlineConnectionString) ? "<not set>" : "<set>")}");
            SageLogger.SageDebug($"Config.TimberlinePathString: {Config.TimberlineConfigOptions?.TimberlinePathString}");
            SageLogger.SageDebug($"Config.PervasiveConnectionString: {(string.IsNullOrEmpty(Config.PervasiveConfigOptions?.PervasiveConnectionString) ? "<not set>" : "<set>")}");
            SageLogger.SageDebug($"Config.PervasiveConstrucDbName: {Config.PervasiveConfigOptions?.PervasiveConstrucDbName}");
            SageLogger.SageDebug($"Config.PervasiveServiceManagementDbName: {Config.PervasiveConfigOptions?.PervasiveServiceManagementDbName}");
            // The null-conditional reads mean a missing Timberline or Pervasive options group
            // leaves its fields null instead of throwing here.
            OdbcClient = new Sage300CreOdbcClient(new Sage300CreOdbcConfig()
            {
                TimberlineConnectionString = Config.TimberlineConfigOptions?.TimberlineConnectionString,
                TimberlinePathString = Config.TimberlineConfigOptions?.TimberlinePathString,
                PervasiveConnectionString = Config.PervasiveConfigOptions?.PervasiveConnectionString,
                PervasiveConstrucDbName = Config.PervasiveConfigOptions?.PervasiveConstrucDbName,
                PervasiveServiceManagementDbName = Config.PervasiveConfigOptions?.PervasiveServiceManagementDbName
            });

            SageLogger.SageDebug("Starting RunAsync");

            try
            {
                await StreamUpload();
            }
            catch (Exception e)
            {
                SageLogger.SageDebug("Exception running RunAsync");
                SageLogger.SageError(e);

                // throw; rethrows with the original stack trace, and the Finished message below is
                // logged only when StreamUpload completes.
                throw;
            }

            SageLogger.SageDebug("Finished RunAsync");
        }

        public async Task UploadSageObjects<TOdbc, TModel>(Func<OdbcQueryResponse<TOdbc>> objectSource)
        {
            // This line sits outside the try, so calling the method before RunUploader has set
            // SageLogger throws a NullReferenceException to the caller.
            SageLogger.SageDebug($"Running UploadSageObjects for {typeof(TOdbc).FullName} -> {typeof(TModel).FullName}");

            var mapper = Sage300CreMapper.GetMapper();

            try
            {
                SageLogger.SageDebug("Getting objects from objectSource");
                // The delegate runs inside the try, so an exception raised by the query itself is
                // recorded in Errors, just like a mapping or upload failure.
                var response = objectSource();
                SageLogger.SageDebug($"response.Success: {response.Success}");
                if (response.Success)
                {
                    var odbcObjects = response.Results;

                    SageLogger.SageDebug("Mapping results");
                    // The mapper converts the ODBC rows into TModel instances, which are copied
                    // into the object array that UploadAsZipFiles takes. An empty result set
                    // yields an empty array that is still passed on.
                    var uploadableObjects = mapper.Map<IEnumerable<TModel>>(odbcObjects).ToArray().Cast<object>().ToArray();

                    SageLogger.SageDebug("Calling UploadAsZipFiles");
                    await UploadAsZipFiles(uploadableObjects);
                }
                else
                {
                    SageLogger.SageDebug($"Errors in response: {response.OdbcRawErrorText}");
                    // The failed response itself is stored, keeping its short and raw error texts.
                    Errors.Add(response);
                }
            }
            catch (Exception e)
            {
                SageLogger.SageError("Exception running UploadSageObjects");
                SageLogger.SageError(e);

                // This response object is built only to carry the error texts into Errors, and its
                // int type argument holds no results.
                var errorResponse = new OdbcQueryResponse<int>();
                errorResponse.OdbcShortErrorText = "Something went wrong uploading objects for " + typeof(TOdbc).Name;
                errorResponse.OdbcRawErrorText = e.ToString();
                Errors.Add(errorResponse);

                // Returning instead of rethrowing lets the task complete normally once the failure
                // is logged and recorded.
                return;
            }
        }
    }
}
