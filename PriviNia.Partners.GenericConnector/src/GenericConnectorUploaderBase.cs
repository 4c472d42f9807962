/*
 * Runs one upload pass over three sources in a fixed order: database queries, local files that
 * match a search pattern, and files pulled over SFTP. Every payload ends in UploadAsync, which
 * posts the bytes as a file and then records the returned file id with the object name, count,
 * schema and CorrelationId. Query rows are read one by one as dictionaries and zipped as JSON
 * arrays in batches of 50,000. In delta mode the rows first pass through a SQLite change detector,
 * so only created or updated rows are sent, and inferred deletions are sent afterwards as separate
 * records.
 */
using Connector.Core;
using PriviNia.Core;
using PriviNia.Partners.GenericConnector.ConfigModels;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using ChangeAndDeletionTooling;
using System.Diagnostics;
using Connector.Roslyn;
using GnetLogger;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using Connector;
using PriviNia.Partners.GenericConnector.Ftp;
using PriviNia.Partners.GenericConnector.Models;

namespace PriviNia.Partners.GenericConnector
{
	/// <summary>
	/// The base class used by the cloud and on-premise uploader services.
	/// </summary>
	public abstract class GenericConnectorUploaderBase : ServiceRunner<GenericConnectorUploadConfig>
	{
		private readonly IDataConnectionFactory _dataConnectionFactory;
		private readonly IPriviNiaApiCommunicator _apiCommunicator;

        /// <summary>
        /// Joins key=value pairs before the row identifier is hashed. The change detector options
        /// use this too, so changing it gives existing rows new identifiers.
        /// </summary>
        internal const string UniqueIdentifierSeparator = "///";
        /// <summary>
        /// The extra field added to each delta row and appended to the schema. GetDataSchema and
        /// EnumerateReaderThroughFilter both use this name, so they stay in step.
        /// </summary>
        internal const string UniqueIdentifierName = "UniqueIdentifier";
        /// <summary>
        /// The largest number of rows in one query zip, and of deleted records in one delete zip.
        /// </summary>
        internal const int DefaultBatchSize = 50000;

        /// <summary>
        /// Set once per uploader instance and sent with every ProcessCache, so all files this
        /// instance posts carry the same id.
        /// </summary>
        public Guid CorrelationId = Guid.NewGuid();
        protected GenericConnectorUploaderBase(
			IServiceJobContext jobContext,
			CancellationToken cancellationToken,
			ILogger logger,
			IDataConnectionFactory dataConnectionFactory,
			IPriviNiaApiCommunicator apiCommunicator)
            : base(jobContext, cancellationToken, logger)
		{
            _dataConnectionFactory = dataConnectionFactory ?? throw new ArgumentNullException(nameof(dataConnectionFactory));
			_apiCommunicator = apiCommunicator ?? throw new ArgumentNullException(nameof(apiCommunicator));
		}


		/// <summary>
		/// True only when the config asks for deltas. A null Config falls back to full record sets.
		/// </summary>
		private bool IsDeltaStreamUploadMode => Config?.StreamUploadMode == StreamUploadMode.SendDeltas;

		/// <summary>
		/// The entry point. If you want to create another uploader that extends this one,
		/// you just need to implement your own entry point and call this method.
		/// </summary>
		/// <returns></returns>
		public override async Task RunAsync()
		{
			// Each step is awaited before the next one starts, so an exception that escapes a step
			// skips the steps after it.
			await ProcessDatabaseConfigsAsync();
			await ProcessFileConfigsAsync();
			await ProcessFtpConfigsAsync();
		}

		/// <summary>
		/// Every matching file is read whole into memory and uploaded under the object name, then
		/// once more for each additional name, with no count or schema. The file type is the
		/// extension without its dot unless an override is set; for example, data.csv gives csv.
		/// </summary>
		private async Task ProcessFileConfigsAsync()
		{
			var fileConfigs = Config?.FileSystemConfigs;
			if (fileConfigs == null || !fileConfigs.Any())
			{
				Log.Info("No file configs found.");
				return;
			}

			foreach (var fileConfig in fileConfigs)
			{
				var objectName = fileConfig.ObjectName;
				if (string.IsNullOrWhiteSpace(objectName))
				{
					Log.Warn($"File {fileConfig.FileSearchPattern} will not be uploaded - object name is not specified.");
					continue;
				}

				var directory = fileConfig.FileDirectory;
				var searchPattern = fileConfig.FileSearchPattern;
				if (string.IsNullOrWhiteSpace(directory) || string.IsNullOrWhiteSpace(searchPattern))
				{
					Log.Warn($"Object {objectName} does not have a directory or file search pattern specified.");
					continue;
				}

				var dirInfo = new DirectoryInfo(directory);
				// GetFiles searches only the top directory, so files already moved into the
				// processed subfolder are not picked up again.
				var files = dirInfo.GetFiles(searchPattern);

				foreach (var fileInfo in files)
				{
					var file = File.ReadAllBytes(fileInfo.FullName);
					var fileType = string.IsNullOrWhiteSpace(fileConfig.FileTypeOverride) ?
						Path.GetExtension(fileInfo.Name).TrimStart('.') : fileConfig.FileTypeOverride;
					await UploadAsync(objectName, null, null, file, fileType);

					if (fileConfig.AdditionalObjectNames != null && fileConfig.AdditionalObjectNames.Any())
					{
						foreach (var item in fileConfig.AdditionalObjectNames)
						{
							await UploadAsync(item, null, null, file, fileType);
						}
					}

					// If needed, move to processed directory
					if (fileConfig.MoveToProcessedFolder && fileInfo.Directory != null)
					{
						// This is reached only when every upload of the file succeeded, because a
						// failing UploadAsync rethrows. The local-time prefix, down to
						// ten-thousandths of a second, keeps repeated drops of the same file name
						// apart.
						var filePath = dirInfo.FullName + "\\" + fileInfo.Name;
						var processedFilename = Path.Combine(fileInfo.Directory.FullName, $@"processed\{DateTime.Now:yyyy-MM-dd-HHmmssffff} {fileInfo.Name}");
						// Creates the processed folder if it is missing; an existing folder is
						// reused.
						fileInfo.Directory.CreateSubdirectory("processed");
						File.Move(filePath, processedFilename);
					}
				}
			}
		}

		/// <summary>
		/// Nothing happens when no config names a server. Each config that has file pulls opens one
		/// connection, which is disposed at the end of its loop pass. Each path is downloaded
		/// whole, and a null or empty result is logged and skipped.
		/// </summary>
		private async Task ProcessFtpConfigsAsync()
		{
			var ftpConfigs = Config?.FtpConfigs;
			if (ftpConfigs == null || !ftpConfigs.Any() || ftpConfigs.All(cfg => string.IsNullOrEmpty(cfg.Server)))
			{
				Log.Info("No FTP configs found.");
				return;
			}

			foreach (var config in ftpConfigs)
			{
				var ftpFileConfigs = config.FtpFileConfigs;
				if (ftpFileConfigs == null || !ftpFileConfigs.Any())
				{
					Log.Info("FTP connection info present, but no file pulls defined.");
					continue;
				}

				using var conn = GetFtpConnector(config);
				foreach (var ftpFileConfig in ftpFileConfigs)
				{
					var objectName = ftpFileConfig.ObjectName;
					if (string.IsNullOrWhiteSpace(objectName))
					{
						Log.Warn($"File {ftpFileConfig.FilePath} will not be uploaded from server {config.Server} - object name is not specified.");
						continue;
					}

					var fileBytes = conn.DownloadFile(ftpFileConfig.FilePath);
					if (fileBytes == null || !fileBytes.Any())
					{
						Log.Warn($"No file named {ftpFileConfig.FilePath} found on server {config.Server} for object named {objectName}.");
						continue;
					}

					var fileType = string.IsNullOrWhiteSpace(ftpFileConfig.FileTypeOverride) ?
						Path.GetExtension(ftpFileConfig.FilePath).TrimStart('.') : ftpFileConfig.FileTypeOverride;
					await UploadAsync(objectName, null, null, fileBytes, fileType);
				}
			}
		}

		/// <summary>
		/// Key-based login is used when PrivateKeyFilePath is set, with the key file's bytes read
		/// from disk. Otherwise the password is used. In both cases the port defaults to 22.
		/// </summary>
		private SftpConnector GetFtpConnector(FtpConfig config)
		{
			// Throw if config is null
			if (config == null)
			{
				throw new ArgumentNullException(nameof(config));
			}

			// Check if PrivateKeyFilePath exists, if so then read the file
			var pkPath = config.PrivateKeyFilePath;
			if (pkPath != null)
			{
				var pkFile = File.ReadAllBytes(pkPath);
				return new SftpConnector(
					config.Server, // required
					config.Username, // required
					pkFile, // If private key path is present this needs to be supplied instead of a password
					config.Port ?? 22
				);
			}
			else
			{
				return new SftpConnector(
					config.Server, // required
					config.Username, // required
					config.Password, // If no private key path this needs to be supplied.
					config.Port ?? 22 // Default to 22 if null
				);
			}
		}

		/// <summary>
		/// Nothing happens when no config has a connection string. Each config uses one connection
		/// for all of its queries. A query with no object name, or with no keys in delta mode, is
		/// logged and skipped, and the run goes on.
		/// </summary>
		private async Task ProcessDatabaseConfigsAsync()
		{
			var dbConfigs = Config?.DatabaseConfigs;
			if (dbConfigs == null || !dbConfigs.Any() || dbConfigs.All(cfg => string.IsNullOrEmpty(cfg.ConnectionString)))
			{
				Log.Info("No database configs found.");
				return;
			}

			foreach (var config in dbConfigs)
			{
				if (config.QueryConfigs == null || !config.QueryConfigs.Any())
				{
					Log.Info("Database connection info exists, but no queries defined.");
					continue;
				}

				using (IDataConnection conn = _dataConnectionFactory.CreateConnection(config))
				{
					foreach (var query in config.QueryConfigs)
					{
						var objectName = query.ObjectName;
						if (string.IsNullOrWhiteSpace(objectName))
						{
							Log.Error($"Can't process object {objectName} - no object name provided.");
							continue;
						}

						// The row identifier is built from the keys, and
						// ResolveUniqueValueForObject would throw without them.
						if (IsDeltaStreamUploadMode && (query.Keys == null || !query.Keys.Any()))
						{
							Log.Error($"The service is configured to send deltas, but no keys are defined for object {objectName}, so the object will not be uploaded.");
							continue;
						}

						await UploadQueryResultsAsync(query, conn);
					}
				}
			}
		}

		/// <summary>
		/// Because objects is lazy, rows are read, and in delta mode checked against the detector,
		/// only as the batches enumerate them. UploadAsync logs a failed batch upload, and the
		/// failure is swallowed here. It still clears didAllWriteSuccessfully, which skips delete
		/// inference and keeps this run's detector results from being accepted.
		/// </summary>
		internal async Task UploadQueryResultsAsync(
			DatabaseQueryConfig query,
			IDataConnection conn)
		{
			var typeName = query.ObjectName;
			Log.Info($"Reading object {typeName}.");

			// Declared outside the try so that the finally block can dispose it whether or not it
			// was ever created.
			IChangeDetector? changeDetector = null;

			try
			{
				var didAllWriteSuccessfully = true;
				using (IDataReader dr = await conn.ExecuteDataReaderAsync(query))
				{
					// The schema is read before any row. In delta mode it gets the
					// UniqueIdentifier field appended, which matches the field added to each row.
					var schema = GetDataSchema(conn, dr);

					IEnumerable<object> objects;
					if (IsDeltaStreamUploadMode)
					{
						changeDetector = new SqliteChangeDetector(
							new GenericConnectorSqliteChangeDetectorOptions(base.OrganizationId, typeName, query.Keys));

						// The null-forgiving operator relies on the key check in
						// ProcessDatabaseConfigsAsync. Any other caller of this internal method
						// needs the same check, or the resolver throws.
						objects = EnumerateReaderThroughFilter(dr, changeDetector, obj => GenericConnectorSqliteChangeDetectorOptions.ResolveUniqueValueForObject(obj, query.Keys!));
					}
					else
					{
						objects = EnumerateReader(dr);
					}

					var successfulWrite = 0;
                    var count = 0;
                    // Each batch becomes its own zip and its own upload. For example, 120,000 rows
                    // give uploads of 50,000, 50,000 and 20,000.
                    foreach(var batch in objects.Batch(DefaultBatchSize))
					{
                        using var ms = new MemoryStream();
                        // The archive is disposed before ms.ToArray, so the zip is complete when
                        // it is read. leaveOpen true stops the archive from closing the wrapped
                        // stream.
                        using (var archive = new ZipArchive(new WriteOnlyStreamWrapper(ms), ZipArchiveMode.Create, true))
                        {
                            // count holds only this batch's row count, not a running total.
                            count = AddObjectsToZipArchive(archive, batch, "0.json");
                        }

                        if (count > 0)
                        {
                            try
                            {
                                await UploadAsync(query.ObjectName, count, schema, ms.ToArray(), "json.zip");
                                successfulWrite += count;
                            }
                            catch (Exception)
                            {
                                didAllWriteSuccessfully = false;
                            }
                        }
                    }

					if (successfulWrite > 0)
					{
						Log.Info($"Successfully uploaded {successfulWrite} objects of type {typeName}.");
					}
					// Upload any deletes
					if (didAllWriteSuccessfully && IsDeltaStreamUploadMode)
					{
						count = 0;
						var didDeletesWriteSuccessfully = true;
						// Each inferred deletion becomes a DeletedItemRecord carrying the hashed
						// identifier the row had, and these are sent in batches of 50,000. A
						// failed batch is swallowed here, but it stops the results from being
						// accepted.
						foreach (var batch in changeDetector.InferDeletedObjectsFromChangeDetectedObjects().Select(d => new DeletedItemRecord
						{
							OrganizationId = base.OrganizationId,
							TypeName = typeName,
							Processed = false,
							UniqueIdentifier = d.UniqueValue,
						}).Batch(DefaultBatchSize))
						{
							try
							{
								var added = await ZipAndUploadDeletedItemsAsync(batch, query.ObjectName);
								count += added;
							}
							catch (Exception)
							{
								didDeletesWriteSuccessfully = false;
							}
						}
						if (count> 0)
						{
							Log.Info($"Successfully queued {count} {typeName} records for deletion.");
						}

						if (didDeletesWriteSuccessfully)
						{
							// Reached only when every data batch and every delete batch uploaded.
							await changeDetector.AcceptChangeDetectionResultsAsync();
						}
					}
				}
			}
			finally
			{
				changeDetector?.Dispose();
			}
		}

		/// <summary>
		/// Copies each column of the current row into an ExpandoObject keyed by column name. SQL
		/// nulls arrive as DBNull, which the hash generator counts as 0. Duplicate column names end
		/// up as a single entry.
		/// </summary>
		private static IDictionary<string, object?> CurrentRecordToDynamicData(IDataReader dataReader)
		{
            var columnNames = Enumerable.Range(0, dataReader.FieldCount).Select(dataReader.GetName).ToList();
            IDictionary<string, object?> expandoObject = new ExpandoObject();
            foreach (var column in columnNames)
            {
                expandoObject[column] = dataReader[column];
            }

            return expandoObject;
        }

		/// <summary>
		/// Rows are read only as the caller enumerates, so the reader has to stay open until every
		/// batch is done.
		/// </summary>
		private IEnumerable<object> EnumerateReader(IDataReader dataReader)
		{
			while (dataReader.Read())
			{
				yield return CurrentRecordToDynamicData(dataReader);
			}
		}

        /// <summary>
        /// Each row is checked against the detector on its own, and only created or updated rows
        /// are returned, so unchanged rows are never uploaded. UniqueIdentifier is added after
        /// DetectChanges has run on the row.
        /// </summary>
        private IEnumerable<object> EnumerateReaderThroughFilter(IDataReader dataReader, IChangeDetector changeDetector, Func<object, string> uniqueValueResolver)
        {
            while (dataReader.Read())
            {
                var changeDetectionItem = CurrentRecordToDynamicData(dataReader);

                var changeType = changeDetector.DetectChanges(new[] { changeDetectionItem }).Single();
                if (changeType.Type == ChangeDetectionResultType.Created || changeType.Type == ChangeDetectionResultType.Updated)
                {
                    changeDetectionItem[UniqueIdentifierName] = uniqueValueResolver(changeDetectionItem);
                    yield return changeDetectionItem;
                }
            }
        }

		/// <summary>
		/// In delta mode a string field named UniqueIdentifier is appended. For example, a
		/// three-column query gets a fourth field at index 3.
		/// </summary>
		private IDataSchemaField[] GetDataSchema(IDataConnection conn, IDataReader data)
		{
			var schema = conn.GetDataSchema(data);
			
			// Add unique id column at the end
			if (IsDeltaStreamUploadMode)
            {
				var len = schema.Length;
				Array.Resize(ref schema, len + 1);
				schema[len] = new DataSchemaField(UniqueIdentifierName, typeof(string), false);
			}

			return schema;
		}

		/// <summary>
		/// Zips the deletions as one JSON array and uploads it under DeletedItemRecord_ followed by
		/// the object name, for example DeletedItemRecord_Customers. Returns how many were written;
		/// 0 means nothing was sent.
		/// </summary>
		public async Task<int> ZipAndUploadDeletedItemsAsync(IEnumerable<DeletedItemRecord> deletedItems, string objectName)
		{
            using var ms = new MemoryStream();
            var count = 0; 
			using (var archive = new ZipArchive(new WriteOnlyStreamWrapper(ms), ZipArchiveMode.Create, true))
			{
				count = AddObjectsToZipArchive(archive, deletedItems, "0");
			}

			if (count > 0)
			{
				await UploadAsync(typeof(DeletedItemRecord).Name + $"_{objectName}", count, null, ms.ToArray(), "json.zip");
			}
			return count;
		}

		/// <summary>
		/// Each object is serialized on its own and inserted raw, so the commas between elements
		/// are written by hand. Returns the number of objects written; an empty sequence writes []
		/// and returns 0.
		/// </summary>
		private int AddObjectsToZipArchive(ZipArchive archive, IEnumerable<object> objects, string fileName)
		{
			var count = 0;
			using (var writer = new StreamWriter(archive.CreateEntry(fileName + ".json").Open()))
			using (var c = new JsonTextWriter(writer))
			{
				// This flag is true once the first element has been written, and
				// then commas go before later elements.
				var wroteFirst = false;
				c.WriteStartArray();
				foreach (var obj in objects)
				{
					if (wroteFirst)
					{
						c.WriteRaw(",");
					}
					else
					{
						wroteFirst = true;
					}
					c.WriteRaw(JsonConvert.SerializeObject(obj));
					count++;
				}
				c.WriteEndArray();
			}
			return count;
		}


		/// <summary>
		/// Sends one payload in two calls: the bytes as a file named items.&lt;type&gt;, then the
		/// returned id with its metadata through SetUploadedFile. Count and schema are null for raw
		/// files. Any failure is logged and rethrown.
		/// </summary>
		private async Task UploadAsync(
			string name,
			int? count,
			IDataSchemaField[]? schemaFields,
			byte[] zip,
			string fileType)
		{
			try
			{
				// Upload
				Log.Info($"Uploading {count} objects of type {name} to SDB.");

				var sw = Stopwatch.StartNew();
				var fileId = await PostFile("items." + fileType, zip);
				await PostInternal("SetUploadedFile", new ProcessCache
				{
					OrganizationId = base.OrganizationId,
					SizeInBytes = zip.Length,
					ObjectName = name,
					UploadFileId = fileId,
					UploadDateUtc = DateTime.UtcNow,
					ObjectSchemaFieldsJson = JsonConvert.SerializeObject(schemaFields),
					Count = count,
					FileType = fileType,
					CorrelationId = this.CorrelationId,
					StreamUploadMode = IsDeltaStreamUploadMode ? StreamUploadMode.SendDeltas : StreamUploadMode.SendFullRecordSets
				});
				sw.Stop();
				// Formats as days.hours:minutes:seconds; for example, 90 seconds gives
				// 00.00:01:30.
				var elapsedString = sw.Elapsed.ToString(@"dd\.hh\:mm\:ss");

				Log.Info($"Finished uploading {count} objects of type {name}. Elapsed time: {elapsedString}");
			}
			catch (Exception e)
			{
				Log.Error($"An error occurred when trying to upload objects of type {name}.", e);
				throw;
			}
		}

		private async Task<int> PostFile(string fileName, byte[] file)
		{
			// Posts a single-file upload and reads Id from the first element of the JSON array
			// that comes back. A non-success status throws before any parsing.
			var result = await _apiCommunicator.UploadFilesAsync(new Dictionary<string, byte[]> {{fileName, file}}, "Upload", 0, OrganizationId);
			result.EnsureSuccessStatusCode();
			var json = await result.Content.ReadAsStringAsync();
			dynamic token = JsonConvert.DeserializeObject(json);
			return (int) token[0]["Id"];
		}

		private async Task PostInternal(string objectName, object obj)
		{
			try
			{
				// Only HttpResponseException is logged here. Other exceptions pass straight to
				// UploadAsync, which logs them.
				await _apiCommunicator.PostAsync($"api/Organization/{this.OrganizationId}/Partners/GenericProcessor/{objectName}", obj);
			}
			catch (HttpResponseException e)
			{
				Log.Error($"An error occurred while uploading a {obj.GetType().Name} to the object processor.", e);
				throw;
			}
		}
	}
}
