/*
 * Builds a zip of JSON pages, either from a SQL Server table or from an in-memory object array,
 * uploads it through the API communicator, and then posts a ProcessCache record that points at the
 * uploaded file. The table path counts the rows first, then reads them page by page with
 * OFFSET/FETCH, writing each page as a zip entry named after its starting offset. The array path
 * slices the array the same way and serializes each slice. Both paths share PostFile, which
 * returns the server's file id, and PostInternal, which sends the record. The table name and
 * ordering column are instance fields set by the generic UploadAsZipFiles, so the query helpers
 * rely on that call having set them first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Processors.Configurations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProcessCache = PriviNia.Core.ApiSystemModels.ProcessCache;

namespace PriviNia.Processors.ServiceRunners.Upload
{
    /// <summary>
    /// TConfig must supply the ConnectionString, UploadThreshold and StreamUploadMode values read
    /// below.
    /// </summary>
    public abstract class ConnectorUploadServiceRunner<TConfig> : Core.Plugins.ServiceRunner.ServiceRunner<TConfig> where TConfig : ConnectorUploadConfiguration
    {
        /// <summary>
        /// Used as the Partners path segment in every PostInternal URL; set once by each
        /// constructor.
        /// </summary>
        private readonly string _objectProcessorName;

        /// <summary>
        /// Table and ORDER BY column for the current table upload; written by
        /// UploadAsZipFiles&lt;T&gt; and read by QueryAndAddResultsToZip and GetDataReader.
        /// </summary>
        private string _tableName;
        private string _orderBy;

        public abstract override Task RunAsync();

        public IPriviNiaApiCommunicator ApiCommunicator { get; }

        /// <summary>
        /// Will get database data and build a zip. The zip is then uploaded
        /// to our system with an API call.
        /// </summary>
        protected async Task UploadAsZipFiles<TSourceEntity>(string tableName = null, string orderBy = null) 
            where TSourceEntity : class
        {
            // Defaults are the entity type name for the table and the single [Key] property for
            // the ordering column.
            _tableName = tableName ?? typeof(TSourceEntity).Name;
            _orderBy = orderBy ?? PrimaryKeyColumnName<TSourceEntity>();

            var objectProcessorName = typeof(TSourceEntity).Name;

            try
            {
                Log.Info($"Uploading objects of type {objectProcessorName} to SDB.");

                var sw = Stopwatch.StartNew();

                int count;
                // The whole zip is built in memory before anything is posted.
                byte[] zip = QueryAndZipToJson<TSourceEntity>(out count);

                // An empty table posts neither a file nor a record.
                if (count == 0)
                {
                    Log.Info($"No objects found of type {objectProcessorName}.");
                    return;
                }
                else
                {
                    Log.Info($"{count} objects of type {objectProcessorName} found.");
                }

                // The file id returned by the API links the record below to the uploaded zip.
                var uploadFileId = await PostFile("items.json.zip", zip);
                await PostInternal("SetUploadedFile", new ProcessCache()
                {
                    OrganizationId = OrganizationId,
                    SizeInBytes = zip.Length,
                    ObjectName = objectProcessorName,
                    UploadFileId = uploadFileId,
                    UploadDateUtc = DateTime.UtcNow,
                    Count = count,
                    StreamUploadMode = Config.StreamUploadMode
                });

                sw.Stop();
                Log.Info($"Finished uploading objects of type {objectProcessorName}.");
            }
            catch (Exception e)
            {
                Log.Error($"An error occurred when trying to upload objects of type {objectProcessorName}.", e);
                // Rethrowing with a bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Will take a set of objects, build a zip from them and upload the zip
        /// to our system with an API call.
        /// </summary>
        /// <param name="objs">The array of objects you want to process.</param>
        protected virtual async Task UploadAsZipFiles(object[] objs)
        {
            if (objs == null)
            {
                throw new ArgumentNullException("objs");
            }

            var count = objs.Length;

            // An empty array returns without logging or posting anything.
            if (count == 0)
            {
                return;
            }

            // The label comes from the first element's runtime type, so a mixed array is recorded
            // under that one name.
            var objectProcessorName = objs.First().GetType().Name;

            try
            {
                Log.Info($"Uploading {count} objects of type {objectProcessorName} to SDB.");

                var sw = Stopwatch.StartNew();
                var zip = ZipToJson(objs);
                var uploadFileId = await PostFile("items.json.zip", zip);

                await PostInternal("SetUploadedFile", new ProcessCache()
                {
                    OrganizationId = OrganizationId,
                    SizeInBytes = zip.Length,
                    ObjectName = objectProcessorName,
                    UploadFileId = uploadFileId,
                    UploadDateUtc = DateTime.UtcNow,
                    Count = count,
                    StreamUploadMode = Config.StreamUploadMode
                });

                sw.Stop();
                Log.Info($"Finished uploading objects of type {objectProcessorName}.");
            }
            catch (Exception e)
            {
                Log.Error($"An error occurred when trying to upload objects of type {objectProcessorName}.", e);
                throw;
            }
        }

        protected byte[] QueryAndZipToJson<T>(out int count) where T : class
        {
            using (var zipBaseStream = new MemoryStream())
            {
                // leaveOpen is true so the memory stream survives disposing the archive, which is
                // what writes the zip's central directory.
                using (var archive = new ZipArchive(zipBaseStream, ZipArchiveMode.Create, true))
                {
                    QueryAndAddResultsToZip<T>(archive, out count);
                }

                // ToArray runs only after the archive is disposed, so the bytes form a complete
                // zip.
                return zipBaseStream.ToArray();
            }
        }

        protected byte[] ZipToJson(object[] objs)
        {
            if (objs == null)
            {
                throw new ArgumentNullException("objs");
            }

            var dataCount = objs.Length;

            using (var zipBaseStream = new MemoryStream())
            {
                using (var archive = new ZipArchive(zipBaseStream, ZipArchiveMode.Create, true))
                {
                    var threshold = Config.UploadThreshold;
                    // With UploadThreshold 1000 and 2500 objects, pages 0 to 2 give 0.json (1000),
                    // 1000.json (1000) and 2000.json (500). The threshold must be positive for the
                    // loop to end.
                    for (var page = 0; threshold * page < dataCount; page++)
                    {
                        var offset = (threshold * page);
                        CreateZipEntryAndSave(archive, $"{offset}.json", objs.Skip(offset).Take(threshold).ToArray());
                    }
                }

                return zipBaseStream.ToArray();
            }
        }

        protected void QueryAndAddResultsToZip<T>(ZipArchive archive, out int count) where T : class
        {
            using (var connection = new SqlConnection(Config.ConnectionString))
            {
                // This count bounds the page loop and is returned to the caller as the uploaded
                // count.
                count = connection.ExecuteScalar<int>($"SELECT COUNT(*) FROM {_tableName}");

                var page = 0;
                var threshold = Config.UploadThreshold;
                while (threshold * page < count)
                {
                    var offset = (threshold * page);

                    // Each page opens its own reader on the shared connection and disposes it
                    // before the next page is queried.
                    using (var reader = GetDataReader<T>(connection, offset, threshold))
                    {
                        var fileName = $"{offset}.json";
                        CreateZipEntryAndSave<T>(archive, fileName, reader);
                        page++;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the reader's rows as one JSON array; disposing the writers in reverse order
        /// flushes them into the entry.
        /// </summary>
        protected static void CreateZipEntryAndSave<T>(ZipArchive archive, string fileName, IDataReader reader) where T : class
        {
            using (var zipStream = archive.CreateEntry(fileName).Open())
            using (var streamWriter = new StreamWriter(zipStream))
            using (var jsonWriter = new JsonTextWriter(streamWriter))
            {
                jsonWriter.WriteStartArray();
                reader.WriteToJsonWriter(jsonWriter);
                jsonWriter.WriteEndArray();
            }
        }

        private static void CreateZipEntryAndSave(ZipArchive archive, string fileName, object[] objs)
        {
            if (archive == null)
            {
                throw new ArgumentNullException("archive");
            }

            if (objs == null)
            {
                throw new ArgumentNullException("objs");
            }

            using (var zipStream = archive.CreateEntry(fileName).Open())
            using (var streamWriter = new StreamWriter(zipStream))
            {
                // The whole slice is serialized to a string before it is written to the entry.
                streamWriter.Write(JsonConvert.SerializeObject(objs));
            }
        }

        protected IDataReader GetDataReader<T>(SqlConnection conn, int offset, int threshold) where T : class
        {
            var type = typeof(T);
            var tableName = _tableName ?? type.Name;
            // Selects every public property of T by name, so each one must match a column in the
            // table.
            var colsCsv = String.Join(", ", type.GetProperties().Select(p => p.Name));

            // SQL Server requires ORDER BY for OFFSET/FETCH, and a stable order keeps pages from
            // overlapping; offset and threshold are sent as parameters. The caller owns and
            // disposes the returned reader.
            var reader = conn.ExecuteReader($@"
            SELECT {colsCsv} FROM {tableName}
            ORDER BY {_orderBy}
            OFFSET @offset ROWS FETCH NEXT @threshold ROWS ONLY", new { offset, threshold });
            return reader;
        }

        protected async Task<int> PostFile(string fileName, byte[] file)
        {
            // Sends a single named file; the "Upload" and 0 arguments are passed through to the
            // communicator.
            var response = await ApiCommunicator.UploadFilesAsync(new[] { new KeyValuePair<string, byte[]>(fileName, file) }, "Upload", 0);

            // A non-success status throws here, before the body is read.
            response.EnsureSuccessStatusCode();

            // Parses the body and takes its first token, such as the first element of a returned
            // array, then reads its Id as an int.
            var content = JsonConvert.DeserializeObject<JToken>(await response.Content.ReadAsStringAsync()).First();

            return (int)content["Id"];
        }

        private static string PrimaryKeyColumnName<T>()
        {
            // Single throws when T has no [Key] property or has more than one.
            var prop = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Single(p => p.GetCustomAttribute<KeyAttribute>() != null);

            return prop.Name;
        }

        protected async Task PostInternal(string objectName, object obj)
        {
            try
            {
                // For objectName "SetUploadedFile" this posts to
                // api/Organization/{OrganizationId}/Partners/{_objectProcessorName}/SetUploadedFile.
                await ApiCommunicator.PostAsync($"api/Organization/{OrganizationId}/Partners/{_objectProcessorName}/{objectName}", obj);
            }
            catch (HttpResponseException e)
            {
                Log.Error($"An error occurred while uploading a {obj.GetType().Name} to the object processor.", e);
                throw;
            }
        }

        /// <summary>
        /// The three constructors differ only in what they pass to the base runner; each stores the
        /// same processor name and communicator.
        /// </summary>
        protected ConnectorUploadServiceRunner(
            ServiceConfigurationBase serviceConfiguration,
            Guid jobId,
            IPriviNiaApiCommunicator apiCommunicator,
            string objectProcessorName) 
            : base(serviceConfiguration, jobId)
        {
            _objectProcessorName = objectProcessorName;
            ApiCommunicator = apiCommunicator;
        }

        protected ConnectorUploadServiceRunner(
            ServiceConfigurationBase serviceConfiguration,
            ServiceRunnerJobLog serviceRunnerJobLog,
            Guid jobId,
            IPriviNiaApiCommunicator apiCommunicator,
            string objectProcessorName) 
            : base(serviceConfiguration, serviceRunnerJobLog, jobId)
        {
            _objectProcessorName = objectProcessorName;
            ApiCommunicator = apiCommunicator;
        }

        protected ConnectorUploadServiceRunner(
            IServiceJobContext jobContext,
            CancellationToken cancellationToken,
            IPriviNiaApiCommunicator apiCommunicator,
            string objectProcessorName) 
            : base(jobContext, cancellationToken)
        {
            _objectProcessorName = objectProcessorName;
            ApiCommunicator = apiCommunicator;
        }
    }
}
