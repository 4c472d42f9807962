using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Processors.Configurations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core;

namespace PriviNia.Processors.ServiceRunners.Upload
{
    /// <summary>
    /// Base for partner upload runners: builds a zip of paged JSON entries, posts it, then
    /// registers it with SetUploadedFile under the partner processor named at construction.
    /// </summary>
    public abstract class ConnectorUploadServiceRunner<TConfig, TSystemConfig>: ServiceRunner<TConfig, TSystemConfig> 
        where TConfig : ConnectorUploadConfiguration
        where TSystemConfig: SystemConfigBase
    {
        private readonly string _objectProcessorName;
        private string _tableName;
        private string _orderBy;

        protected ConnectorUploadServiceRunner(ServiceConfigurationBase serviceConfiguration, SystemConfiguration systemConfiguration, Guid jobId, IPriviNiaApiCommunicator apiCommunicator, string objectProcessorName) : base(serviceConfiguration, systemConfiguration, jobId)
        {
            _objectProcessorName = objectProcessorName;
            ApiCommunicator = apiCommunicator;
        }

        protected ConnectorUploadServiceRunner(IServiceJobContext jobContext, CancellationToken cancellationToken, IPriviNiaApiCommunicator apiCommunicator, string objectProcessorName) : base(jobContext, cancellationToken)
        {
            _objectProcessorName = objectProcessorName;
            ApiCommunicator = apiCommunicator;
        }

        public abstract override Task RunAsync();

        public IPriviNiaApiCommunicator ApiCommunicator { get; }

        /// <summary>
        /// Uploads objects as a zip file with a file per object in the zip archive.  <br />
        /// If UploadThreshold is exceeded multiple files will be sent.  <br />
        /// Automatically sends file to partner and set flag for immediate upload.
        /// </summary>
        /// <typeparam name="TSourceEntity">The entity to upload</typeparam>
        /// <param name="tableName">The SQL table name to query from.  Uses entity name when not specified.</param>
        /// <param name="orderBy">The SQL order by clause.  Uses primary key when not specified</param>
        /// <returns>A task</returns>
        protected async Task UploadAsZipFiles<TSourceEntity>(string tableName = null, string orderBy = null) where TSourceEntity : class
        {
            var objType = typeof(TSourceEntity).Name;
            // These fields are shared by later paging calls, so two uploads running at once on the
            // same runner would overwrite each other's table and order.
            _tableName = tableName ?? typeof(TSourceEntity).Name;
            _orderBy = orderBy ?? PrimaryKeyColumnName<TSourceEntity>();
            try
            {
                Log.Info($"Uploading objects of type {objType} to SDB.");
                var sw = Stopwatch.StartNew();
                var zipFile = QueryAndZipToJson<TSourceEntity>(out var count);
                // An empty table ends the upload with no file posted and nothing registered.
                if (count == 0)
                {
                    Log.Info($"No objects found of type {objType}.");
                    return;
                }
                Log.Info($"{count} objects of type {objType} found.");
                // The file must be posted first, because its returned id is part of the
                // registration that follows.
                var uploadFileId = await PostFile("items.json.zip", zipFile);
                await PostInternal("SetUploadedFile", new ProcessCache
                {
                    OrganizationId = OrganizationId,
                    SizeInBytes = zipFile.Length,
                    ObjectName = objType,
                    UploadFileId = uploadFileId,
                    UploadDateUtc = DateTime.UtcNow,
                    Count = count,
                    StreamUploadMode = Config.StreamUploadMode
                });
                sw.Stop();
                Log.Info($"Finished uploading objects of type {objType}.");
            }
            catch (Exception ex)
            {
                Log.Error($"An error occurred when trying to upload objects of type {objType}.", ex);
                throw;
            }
        }


        /// <summary>
        /// Uploads objects as a zip file with a file per object in the zip archive.  <br />
        /// If UploadThreshold is exceeded multiple files will be sent. <br />
        /// Automatically sends file to partner and set flag for immediate upload. 
        /// </summary>
        /// <param name="objs">The objects to upload as a json array</param>
        /// <param name="filterFailedOverride">Forces filtering of rows already failed instead of Config.StreamUploadMode, default is off.</param>
        /// <returns>A task for the service runner to await</returns>
        protected async Task UploadAsZipFiles(object[] objs, bool filterFailedOverride = false)
        {
            if (objs == null) throw new ArgumentNullException(nameof(objs));
            var count = objs.Length;
            if (count == 0) return;  // no objects to send
            // The object name is taken from the first element only; a mixed array is registered
            // under that one type name.
            var objType = objs.First().GetType().Name;
            try
            {
                Log.Info($"Uploading {count} objects of type {objType} to SDB.");
                var sw = Stopwatch.StartNew();
                var zipFile = ZipToJson(objs);
                var uploadFileId = await PostFile("items.json.zip", zipFile);
                await PostInternal("SetUploadedFile", new ProcessCache
                {
                    OrganizationId = OrganizationId,
                    SizeInBytes = zipFile.Length,
                    ObjectName = objType,
                    UploadFileId = uploadFileId,
                    UploadDateUtc = DateTime.UtcNow,
                    Count = count,
                    StreamUploadMode = filterFailedOverride ? StreamUploadMode.FilterFailed : Config.StreamUploadMode
                });
                sw.Stop();
                Log.Info($"Finished uploading objects of type {objType}.");
            }
            catch (Exception ex)
            {
                Log.Error($"An error occurred when trying to upload objects of type {objType}.", ex);
                throw;
            }
        }

        /// <summary>
        /// Serializes objects to json and then to a Zip Archive<br />
        /// Files are segmented by the number stated as UploadThreshold, decrease to perform less work per file
        /// </summary>
        /// <typeparam name="T">The type of object to zip</typeparam>
        /// <param name="count">The count of objects zipped</param>
        /// <returns></returns>
        private byte[] QueryAndZipToJson<T>(out int count) where T: class 
        {
            using (var ms = new MemoryStream())
            {
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    QueryAndAddResultsToZip<T>(archive, out count);
                }

                // ToArray is read only after the archive is disposed, because the zip central
                // directory is written on dispose; leaveOpen true keeps the MemoryStream usable
                // for that read.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Serializes objects to json and then to a Zip Archive<br />
        /// Files are segmented by the number stated as UploadThreshold, decrease to perform less work per file
        /// </summary>
        /// <param name="objs">An array of objects to zip</param>
        /// <returns>a zip archive of json files</returns>
        /// <exception cref="ArgumentNullException">objs</exception>
        private byte[] ZipToJson(object[] objs)
        {
            if (objs == null) throw new ArgumentNullException(nameof(objs));
            var count = objs.Length;
            using (var ms = new MemoryStream())
            {
                using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    // Same paging as the query path: offsets step by UploadThreshold and each
                    // entry is named by its starting offset, which keeps entry names unique within
                    // the archive.
                    for (var i = 0; i * Config.UploadThreshold < count; i++)
                    {
                        var offset = Config.UploadThreshold * i;
                        var objsPage = objs.Skip(offset).Take(Config.UploadThreshold).ToArray();
                        CreateZipEntryAndSave(archive, $"{offset}.json", objsPage);
                    }
                }

                return ms.ToArray();
            }
        }

        private void QueryAndAddResultsToZip<T>(ZipArchive archive, out int count) where T : class
        {
            using (var conn = new SqlConnection(Config.ConnectionString))
            {
                // The row count is read once before paging, so rows added or removed during the
                // loop can shift pages relative to the reported Count.
                count = conn.ExecuteScalar<int>($"SELECT COUNT(*) FROM {_tableName}");

                var i = 0;
                var limit = Config.UploadThreshold;
                // Pages run while offset < count, so count 2500 with threshold 1000 gives entries
                // 0.json, 1000.json and 2000.json; a count of zero writes no entries.
                while (limit * i < count)  // offset/threshold
                {
                    var offset = limit * i;
                    using (var reader = GetDataReader<T>(conn, offset, limit))
                    {
                        var fileName = $"{offset}.json";
                        CreateZipEntryAndSave<T>(archive, fileName, reader);
                        i++;  // continue on to get next page of results
                    }
                }
            }
        }

        private static void CreateZipEntryAndSave<T>(ZipArchive archive, string fileName, IDataReader reader) where T: class
        {
            using (var entryStream = archive.CreateEntry(fileName).Open())
            using (var sw = new StreamWriter(entryStream))
            using (var jw = new JsonTextWriter(sw))
            {
                // The reader's rows are written inside one JSON array, so each entry holds an
                // array like the object path produces.
                jw.WriteStartArray();
                reader.WriteToJsonWriter(jw);
                jw.WriteEndArray();
            }
        }

        private static void CreateZipEntryAndSave(ZipArchive archive, string fileName, object[] objs)
        {
            if (archive == null) throw new ArgumentNullException(nameof(archive));
            if (objs == null) throw new ArgumentNullException(nameof(objs));
            using (var entryStream = archive.CreateEntry(fileName).Open())
            using (var sw = new StreamWriter(entryStream))
            {
                sw.Write(JsonConvert.SerializeObject(objs));
            }
        }

        private IDataReader GetDataReader<T>(SqlConnection conn, int offset, int threshold) where T : class
        {
            var entityType = typeof(T);
            var tableName = _tableName ?? entityType.Name;
            // Every public property of T becomes a selected column, so each property name must
            // exist as a column in the table.
            var fieldNames = string.Join(", ", entityType.GetProperties().Select(p => p.Name));

            // OFFSET/FETCH paging requires an ORDER BY; a stable, unique order column such as the
            // primary key keeps rows from repeating or being skipped between pages.
            return conn.ExecuteReader($@"
            SELECT {fieldNames} FROM {tableName}
            ORDER BY {_orderBy}
            OFFSET {offset} ROWS FETCH NEXT {threshold} ROWS ONLY");
        }

        private async Task<int> PostFile(string fileName, byte[] file)
        {
            var response = await ApiCommunicator.UploadFilesAsync(
                new[] { new KeyValuePair<string, byte[]>(fileName, file) },
                "Upload", 0);
            // A non-success status throws here, before SetUploadedFile is posted, so a failed file
            // upload is never registered.
            response.EnsureSuccessStatusCode();

            var responseString = await response.Content.ReadAsStringAsync();
            var jArray = JsonConvert.DeserializeObject<JToken>(responseString);
            // The response is expected to be a JSON array whose first element holds an integer Id;
            // that Id is the UploadFileId registered afterwards.
            var id = jArray.First()["Id"];
            return (int)id;
        }

        private static string PrimaryKeyColumnName<T>()
        {
            var type = typeof(T);
            // Single throws unless exactly one public instance property carries KeyAttribute, so
            // the table upload path needs either one key property or an explicit orderBy.
            var pkProp = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Single(p => p.GetCustomAttribute<KeyAttribute>() != null);
            return pkProp.Name;
        }

        /// <summary>
        /// Posts to the partner's endpoint under the organization; HttpResponseException is logged
        /// with the payload type and rethrown.
        /// </summary>
        private async Task PostInternal(string objectName, object obj)
        {
            var path = $"api/Organization/{OrganizationId}/Partners/{_objectProcessorName}/{objectName}";
            try
            {
                await ApiCommunicator.PostAsync(path, obj);
            }
            catch (HttpResponseException ex)
            {
                Log.Error($"An error occurred while uploading a {obj.GetType().Name} to the object processor.", ex);
                throw;
            }

        }
    }
}
