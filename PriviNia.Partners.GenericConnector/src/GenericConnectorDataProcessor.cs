using Autofac;
using Connector.DbConnection;
using Connector.Roslyn;
using Dapper;
using ExcelDataReader;
using GnetLogger.Models;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.ApiSystemModels;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using Renci.SshNet.Messages;
using SqlGenerator;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Connector.Core;
using PriviNia.Core;
using PriviNia.Partners.GenericConnector.CodeGen;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Partners.GenericConnector.FileParsers;
using PriviNia.Partners.GenericConnector.Models;
using Microsoft.CodeAnalysis;

namespace PriviNia.Partners.GenericConnector
{

    /// <summary>
    /// This is the main data processor. It moves json/csv/xls data into the generated SDB. It does the following
    /// - Parses the uploaded json.zips/csvs/xlss found in ProcessCaches. The parsing code handles images, payloads etc.
    /// - Pulls back the schemas for these objects
    /// - Writes the Velrilin code/assemblies and loads them in
    /// - Creates Velrilin tables and populates them based on the files/schemas
    /// - Finally, marks the ProcessData's "Processed" flags to true so it doesn't run again
    /// </summary>
    [ServiceRunner("GenericConnector Upload Processor", typeof(GenericConnectorProcessorConfig))]
    public class GenericConnectorDataProcessor : ServiceRunner<GenericConnectorProcessorConfig>
    {
        public const string ServiceName = "GenericConnector Upload Processor";
        public const string UniqueIdentifierName = "UniqueIdentifier";
        public readonly AsyncRetryPolicy _policy;
        public const int SqlDeadlockCode = 1205;
        public const int RetryWaitInMilliseconds = 500;
        public const int _maxNumberofRetries = 5;
        private int _numberOfRetries;

        public IPriviNiaApiCommunicator ApiCommunicator { get; }

        public bool VerboseLogging => Config?.VerboseLogging ?? false;

        [ImportingConstructor]
        public GenericConnectorDataProcessor([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator, [Import("jobId")] Guid jobId)
            : base(serviceConfiguration, jobId)
        {
            ApiCommunicator = apiCommunicator;

            //this is a workaround for psr-9282
            _policy = Policy
            .Handle<SqlException>(ex => ex.Number == SqlDeadlockCode)
            .WaitAndRetryAsync(_maxNumberofRetries - 1,
                retry => TimeSpan.FromMilliseconds(RetryWaitInMilliseconds), (ex, timeSpan) =>
                {
                    // _numberOfRetries is an instance field that is never reset, so later
                    // deadlocks in the same job carry on the count in their log text.
                    if (_numberOfRetries == 0)
                    {                       
                        Log.Warn($"First attempt to save data resulted in a deadlock error. Will try again in {RetryWaitInMilliseconds} milliseconds.");
                    }
                    else
                    {
                        Log.Warn($"Attempt {_numberOfRetries+1} to save data resulted in a deadlock error. Will try again in {RetryWaitInMilliseconds} milliseconds.");
                    }

                    _numberOfRetries++;
                });
        }

        protected UploadFileParser GetParser(Stream fileStream, string fileType)
        {
            switch (fileType)
            {
                case "items.zip":
                case "json.zip":
                    return new JsonZipFileParser(fileStream);
                case "xls":
                    return new ExcelDataReaderParser(fileStream);
                case "xlsx":
                    return new ExcelDataReaderParser(fileStream);
                case "csv":
                    return new CsvFileParser(fileStream);
                default:
                    throw new InvalidOperationException("File type not supported: " + fileType);
            }
        }

        protected async Task<MemoryStream> GetFileAsync(int fileId)
        {
            var uploadedFile = await ApiCommunicator.GetAsync($"api/UploadFiles/{fileId}");
            if (!uploadedFile.IsSuccessStatusCode)
            {
                throw new HttpResponseException(uploadedFile, $@"An error occurred when getting the uploaded file. Request: {await uploadedFile.RequestResponseToStringAsync()}");
            }

            var uploadedFileResponse = await uploadedFile.Content.ReadAsByteArrayAsync();

            return new MemoryStream(uploadedFileResponse);
        }

        /// <summary>
        /// Entrypoint to the service, this executes the code based upon files that have been uploaded to the API. It generates C#, creates an assembly,
        /// passes the assembly into a SDB, and then creates/Upserts tables/data in the SDB based on the files supplied.
        /// </summary>
        /// <returns></returns>
        public override async Task RunAsync()
        {
            // Upserts run before deletes, so records added and removed in the same cycle end up
            // deleted or flagged.
            await UpsertItems();

            //if this flag is not true, then we don't want to run this part of the process.
            if(Config.DeleteOptions?.ProcessDeletedItems ?? false)
            {
                await ProcessDeletedItems();
            }
        }

        /// <summary>
        /// Inserts / Updates tables for C# Assembly type from ProcessCaches that has not been processed yet
        /// </summary>
        /// <returns></returns>
        public async Task UpsertItems()
        {
            var context = new GenericConnectorContext();
            
            //we aren't going to pull in the json when we are getting the process caches, we will do that later when we finally need to parse them
            var processCaches = await GetProcessCachesAndGenerateObjectInfos(context);

            //at this point, we need to see if the json files make sense
            var schemas = await ParseProcessCachesAndRetrieveSchemasAsync(processCaches, context);

            //generate the Velrilin C# classes so that we can pull in our list of entities/business objects generically
            var asm = GenerateAssembly(schemas.Keys.ToArray());

            //this will be passed into the service db to get access to strongly typed objects/business objects
            var assemblyTypes = asm.GetTypes();

            var tableNameProvider = new SchemaAndOrganizationTableNameProvider(OrganizationContext.GetOrganization().OrganizationName);
            //handles mapping/crossref of tables and type
            var metadataProvider = new TypeTableMetadataProvider(tableNameProvider);

            //Velrilin classes should be ready to go now for us to push records into the Velrilin SDB for this org
            await CreateOrUpdateTables(assemblyTypes,context,metadataProvider);

            var sdbContext = FindContext(assemblyTypes);

            SdbBulkRecordUpserter recordUpserter = new SdbBulkRecordUpserter(sdbContext, OrganizationContext, Log, Config);

            //for each schema created, look at the types the CSharp engine found for us, and then insert those records into the right table using reflection
            foreach (var schema in schemas)
            {
                // Generated types are matched to schemas by simple name, so two schemas with the
                // same Name map to one type. First throws if the compiled assembly has no such
                // type.
                var type = assemblyTypes.First(t => t.Name == schema.Key.Name);

                //the array of records that is referenced in the json
                var records = schema.Value;

                //Trimming the unique properties loops through every record, gets the string unique(ish) identifier props of each record, and trims them.
                //On large uploads this is an expensive operation, so it is a configurable option (that defaults to off).

                //ok, so we need to make sure any string based <UniqueIdentifier> has any whitespace removed
                if (Config?.TrimUniqueIdentifierProperties == true)
                {
                    var stringPropertiesToTrim = GetUniqueStringIdentifierPropertyInfo(type);

                    //we want to execute this in parallel
                    await records.ForEachParallelAsync(100, async (obj) => await TrimUniquePropertiesOnObject(stringPropertiesToTrim, obj));
                }

                if (VerboseLogging)
                {
                    Log.Debug($"Upserting {records.Length} objects of type {type.Name}");
                }
                
                //Okay, so this is wonky, but it works better than normal/off the shelf EFVelrilin logic.
                //But we needed a way to batch/bulk insert this up in manageable chunks

                //With a SQL 4-Vcore Asure Database, this seems to fly through 100K Rows in < 1s
                var numberOfObjectsToBatchTogether = Config.NumberToProcessInBatches ?? 50000;

                // Each batch defaults to 50,000 records. For example, 120,000 records go as
                // 50,000, 50,000 and 20,000.
                foreach (var objectsToProcess in records.Batch(numberOfObjectsToBatchTogether))
                {
                    await recordUpserter.UpsertAsync(metadataProvider.GetTableMetadata(type), type,
                        objectsToProcess.ToArray());
                }

                //once Upserted - mark the Process Caches as processed via Id
                foreach (var record in processCaches.Where(s => s.ObjectName == schema.Key.Name))
                {
                    record.Processed = true;
                    context.Entry(record).State = EntityState.Modified;
                }

                // Saves once per schema, so earlier objects stay processed even if a later object
                // fails.
                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// This method will verify records to be deleted against the SDB and delete them (or set their delete flag).
        /// </summary>
        /// <returns></returns>
        public async Task ProcessDeletedItems()
        {
            GenericConnectorContext context = new GenericConnectorContext();

            var deletedItemsLists = (await GetDeletedItemsProcessCaches(context)).ToArray();

            //give some logging that we're deleting items
            if (deletedItemsLists.Any())
            {
                Log.Info($@"{deletedItemsLists.Sum(s => s.Value.Length)} deleted records detected. Marking them as deleted in the Generic SDB.");


                var tableNameProvider = new SchemaAndOrganizationTableNameProvider(OrganizationContext.GetOrganization().OrganizationName);

                foreach (var kvp in deletedItemsLists)
                {
                    var processCache = kvp.Key;
                    var deletedItemRecords = kvp.Value;

                    //find the table each item claims to originate from, and delete the record that matches the unique identifier.
                    foreach (var deletedRecord in deletedItemRecords)
                    {
                        var tableName = tableNameProvider.GetTableName(deletedRecord.TypeName);

                        try
                        {
                            await DeleteTargetRecord(deletedRecord.TypeName, deletedRecord.UniqueIdentifier, context.Database.Connection.Database, tableName);

                            deletedRecord.Processed = true;
                        }
                        catch (ArgumentException e)
                        {
                            Log.Error(e.Message, e);
                        }
                        catch (Exception e)
                        {
                            var actionDescription = string.IsNullOrWhiteSpace(Config.DeleteOptions?.DeleteItemFlagPropertyName) ?
                                        "Entire Record" : "Set delete flag " + Config.DeleteOptions?.DeleteItemFlagPropertyName;

                            var exceptionMessage = $@"An error occurred trying to delete the following record:
Table name: { tableName }
Object name: { deletedRecord.TypeName }
UniqueIdentifier: { deletedRecord.UniqueIdentifier }
Delete opertation: { actionDescription }";
                            
                            Log.Error(exceptionMessage, e);
                        }

                        // Stored with local time even though the fields are named Utc.
                        deletedRecord.CreatedUtc = DateTime.Now;
                        deletedRecord.ModifiedUtc = DateTime.Now;
                        context.DeletedItemRecords.Add(deletedRecord);
                    }

                    // The cache is marked processed whether or not its individual deletes
                    // succeeded, so failed records are not retried from this file.
                    processCache.Processed = true;
                    await context.SaveChangesAsync();
                }
            }
        }

        /// <summary>
        /// Gets records from the file attachment parses them, returns a list that can be processed.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Returns a dictionary with the key being the process cache, and the value being an array of deleted item records.</returns>
        public async Task<Dictionary<ProcessCache, DeletedItemRecord[]>> GetDeletedItemsProcessCaches(GenericConnectorContext context)
        {
            // Deleted-item uploads use the object name "DeletedItemRecord_" followed by the
            // configured object name. With no model configurations, nothing matches.
            var deletedObjectNames = Config.VelrilinAssemblyGeneratorConfiguration?.ModelConfigurations?.Select(m => "DeletedItemRecord" + "_" + m.ObjectName).ToArray() ?? Enumerable.Empty<string>().ToArray();
            

            //get back all the process caches (our list of files) and go through them to see of any of them are json
            var processCaches = context.ProcessCaches.Where(p => p.OrganizationId == OrganizationId
                                                           && deletedObjectNames.Contains(p.ObjectName)
                                                           && !p.Processed)
                .OrderByDescending(p => p.UploadDateUtc).ToArray();

            var deletedItemsLists = new Dictionary<ProcessCache, DeletedItemRecord[]>();

            foreach(var processCache in processCaches)
            {
                var apiPath = $@"api/UploadFiles/{processCache.UploadFileId}";

                var uploadedFile = await ApiCommunicator.GetAsync(apiPath);
                if (!uploadedFile.IsSuccessStatusCode)
                {
                    throw new HttpResponseException(uploadedFile, $@"An error occurred when getting the uploaded file. Request: {await uploadedFile.RequestResponseToStringAsync()}");
                }

                var uploadedFileResponse = await uploadedFile.Content.ReadAsByteArrayAsync();

                using (var mStream = new MemoryStream(uploadedFileResponse))
                {
                    //we seem to always be creating a new mem stream based on the response, any reason we couldn't do something like
                    //response.Content.ReadAsByteArrayAsync()? this would let me get rid of the memory stream
                    using (var zipArchive = new ZipArchive(mStream, ZipArchiveMode.Read))
                    {
                        // Every entry is added under the same processCache key. A zip with more
                        // than one entry makes Dictionary.Add throw on the second one.
                        foreach (var zipArchiveEntry in zipArchive.Entries)
                        {
                            using (var reader = new StreamReader(zipArchiveEntry.Open()))
                            {
                                var fileContentAsString = await reader.ReadToEndAsync();

                                var deletedItems = JsonConvert.DeserializeObject<DeletedItemRecord[]>(fileContentAsString);

                                // Add also throws if the same ProcessCache is already a key, which
                                // cannot happen here because each cache is visited once.
                                deletedItemsLists.Add(processCache, deletedItems);
                            }
                                
                        }
                    }
                }
            }

            return deletedItemsLists;
        }

        /// <summary>
        /// Delete a record from the SDB. An UniqueIdentifier is required as that is the only column
        /// to identify unique records across sources. Delete does raw SQL against the table specified.
        /// If configured to set a flag rather than delete, the flag field should be specified. Setting the flag
        /// will perform an UPDATE instead of a DELETE FROM.
        ///
        /// We also don't pass in the type of the object, as there could be multiple SDBs with the same object
        /// attempting to be deleted.
        /// </summary>
        /// <returns></returns>
        private async Task DeleteTargetRecord(string objectName, string uniqueIdentifier, string databaseName, string tableName)
        {
            // The database name is appended directly, so the configured partial string must end
            // just before a database name value.
            var partialConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["PartialConnectionString"].ConnectionString;
            var connectionString = partialConnectionString + databaseName;

            using (var conn = new SqlConnection(connectionString))
            {
                string sql;
                var escapedTableName = EscapeSqlIdentifier(tableName);

                // A missing row makes ExecuteScalar return null. That null becomes an
                // ArgumentException, which the caller logs instead of reporting it as a general
                // failure.
                string verifySql = $@"select 1 from [{escapedTableName}] where [UniqueIdentifier] = @uniqueIdentifier";
                var verificationResult = await conn.ExecuteScalarAsync<bool?>(verifySql, new {uniqueIdentifier = uniqueIdentifier});
                
                if (verificationResult == null || !verificationResult == true)
                {
                    throw new ArgumentException("A record with a UniqueIdentifier of " + uniqueIdentifier + " could not be found.");
                }

                // With no flag property configured, rows are physically deleted. Otherwise the
                // named column is set to 1 and the row is kept.
                if (string.IsNullOrWhiteSpace(Config.DeleteOptions?.DeleteItemFlagPropertyName))
                {
                    sql = $@"delete from [{escapedTableName}] where [UniqueIdentifier] = @uniqueIdentifier";
                }
                else
                {
                    sql = $@"update [{escapedTableName}] set [{EscapeSqlIdentifier(Config.DeleteOptions?.DeleteItemFlagPropertyName)}] = 1 where [UniqueIdentifier] = @uniqueIdentifier";
                }

                await conn.ExecuteAsync(sql, new { uniqueIdentifier = uniqueIdentifier });
            }
        }

        private static string EscapeSqlIdentifier(string identifier)
        {
            // Doubles every closing bracket so the name stays inside the [ ] delimiters. For
            // example, a]b becomes a]]b.
            return identifier?.Replace("]", "]]");
        }

        private SdbContextBase FindContext(Type[] assemblyTypes)
        {
            if (this.VerboseLogging)
            {
                Log.Info("Finding DbContext in generated assembly.");
            }

            // Single throws unless exactly one SdbContextBase subclass was generated. The type
            // needs a public parameterless constructor.
            return (SdbContextBase)Activator.CreateInstance(
                assemblyTypes.Single(t => typeof(SdbContextBase).IsAssignableFrom(t)));
        }

        /// <summary>
        /// Retrieves all the process caches, parses them, and gets back the schema. Generally something like this is pulled back
        /// </summary>
        /// <param name="processCaches"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public async Task<Dictionary<IDataSchema, object[]>> ParseProcessCachesAndRetrieveSchemasAsync(ProcessCache[] processCaches, GenericConnectorContext context)
        {
            //this will hold all our records deserialized from the process caches
            var schemas = new Dictionary<IDataSchema, object[]>();
            var tableNameProvider = new SchemaAndOrganizationTableNameProvider(OrganizationContext.GetOrganization().OrganizationName);

            //go through the process caches and get their schema back so that we can pass the schema into CSharpWriter

            //parse each one of the process caches arrays of json
            foreach (var record in processCaches)
            {
                var apiPath = $@"api/UploadFiles/{record.UploadFileId}";

                var uploadedFile = await ApiCommunicator.GetAsync(apiPath);
                if (!uploadedFile.IsSuccessStatusCode)
                {
                    throw new HttpResponseException(uploadedFile, $@"An error occurred when getting the uploaded file. Request: {await uploadedFile.RequestResponseToStringAsync()}");
                }

                // This stream is never disposed. The parser keeps reading from it through
                // ParseObjectsAsync.
                var memoryStream = new MemoryStream(await uploadedFile.Content.ReadAsByteArrayAsync());
                {

                    //at this point, we may not have the full file type for say - look at a file like: Sample_Team.json.zip
                    //the full file type here should be 'json.zip'

                    // The object's model configuration may override the parser and carries its parser options.
                    var modelConfiguration = Config.VelrilinAssemblyGeneratorConfiguration?.ModelConfigurations?.SingleOrDefault(m => m.ObjectName == record.ObjectName);
                    var parser = GetParser(memoryStream, string.IsNullOrWhiteSpace(modelConfiguration?.ObjectTypeParserOverride) ? record.FileType : modelConfiguration.ObjectTypeParserOverride);

                    //we parse the uploaded files and get back the schemas and arrays of json objects
                    var parseResult = await parser.ParseAsync(modelConfiguration?.FileParserOptions == null ? null : new FileParserOptions(modelConfiguration.FileParserOptions), modelConfiguration?.PropertyNameOverrides);

                    // A zipped JSON file has no schema of its own: it comes with the upload.
                    var schemaFields = parseResult.SchemaFields ?? JsonConvert.DeserializeObject<Connector.DataSchemaField[]>(record.ObjectSchemaFieldsJson ?? "null");
                    var objectSchema = schemaFields == null ? null : new Connector.DataSchema(record.ObjectName, schemaFields, tableNameProvider.GetTableName(record.ObjectName));

                    if (objectSchema == null || parseResult.Objects == null)
                    {
                        throw new InvalidOperationException("Could not determine JSON object schema.");
                    }

                    // Add throws if two caches return a schema that compares equal as a key.
                    schemas.Add(objectSchema, parseResult.Objects);

                    //need to add or update an object info entry for this schema

                    await InsertOrUpdateOrganizationObjectInfo(objectSchema.Name, objectSchema.Fields, context);
                }
            }

            return schemas;
        }

        /// <summary>
        /// We foreach over all instances of unique identifiers for all objects and if they're strings trim the white space
        /// 
        /// This is a little odd because its getting dynamic objects and their properties, however - a quick optimization would be to cache the
        /// PropertyInfo that we're trimming
        /// </summary>
        /// <param name="stringPropertiesToTrim"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Task TrimUniquePropertiesOnObject(PropertyInfo[] stringPropertiesToTrim, object obj)
        {
            foreach (var propertyInfo in stringPropertiesToTrim)
            {
                //we don't want to trim if there is nothing there
                string value = (string)((IDictionary<string, object>)obj)[propertyInfo.Name];

                // Null, empty and all-whitespace values are left unchanged, so whitespace-only
                // identifiers are not reduced to an empty string.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    ((IDictionary<string, object>)obj)[propertyInfo.Name] = value.Trim();
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Pass in a Type that was generated by Velrilin, and this will return all instances of the
        /// [UniqueIdentifier] together. This is used above to map across all types and trim leading/trailing
        /// white space.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static PropertyInfo[] GetUniqueStringIdentifierPropertyInfo(Type type)
        {
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(x =>
                    x.GetCustomAttributes(typeof(UniqueIdentifierAttribute), false).Length > 0
                    && x.PropertyType == typeof(string)).ToArray();
        }

        /// <summary>
        /// Creates or updates tables based on the assembly that we will go create
        /// </summary>
        /// <param name="assemblyTypes"></param>
        /// <param name="context"></param>
        /// <param name="metadataProvider"></param>
        /// <returns></returns>
        internal async Task CreateOrUpdateTables(Type[] assemblyTypes, GenericConnectorContext context,
            ITableMetadataProvider metadataProvider)
        {
            //get the objects that we know about to push into Velrilin
            var types = assemblyTypes.Where(t => typeof(IServiceDatabaseObject).IsAssignableFrom(t));

            foreach (var sdbObject in types)
            {
                if (VerboseLogging)
                {
                    Log.Info("Checking to see if table for type " + sdbObject.Name + " exists.");
                }

                //get the metadata for this type so that we can handle type mapping across db columns/names
                var metadata = metadataProvider.GetTableMetadata(sdbObject);

                var tableSqlGenerator = new TableSqlGenerator(metadata);

                var createTable = true;

                // When deleted items are processed, an existing table without a UniqueIdentifier
                // column also leads to CREATE TABLE being run against that existing name.
                if (TableExists(context, metadata.TableName))
                {
                    //when deleted items are processed, an existing table also needs the UniqueIdentifier column
                    if (Config?.DeleteOptions?.ProcessDeletedItems == true)
                    {
                        if (UniqueIdentifierColumnExists(context, metadata.TableName))
                        {
                            createTable = false;
                        }
                    }
                    else
                    {
                        createTable = false;
                    }
                }

                if (createTable)
                {
                    Log.Debug("Creating table for " + sdbObject.Name);
                    //executes CREATE TABLE [tableName] ([SQLTableDefinition])
                    string tableCreateStatement = tableSqlGenerator.GetTableCreateStatement();

                    await context.Database.ExecuteSqlCommandAsync(tableCreateStatement);
                }
                else
                {
                    Log.Info("Table already exists, will not be created.");
                }
            }
        }

        internal bool TableExists(GenericConnectorContext context, string tableName)
        {
            var table =
                context.Database.SqlQuery<string>(
                    @"SELECT TABLE_CATALOG FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @p0",
                    tableName);

            return table.Any();
        }

        /// <summary>
        /// Returns true if the UniqueIdentifier column exists.UniqueIdentifier() column was added in 12/12/18, and since we are reusing CoreSDB tables now
        /// we can't just check the existence of the SDB anymore, we also need to check whether that column exists.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        internal bool UniqueIdentifierColumnExists(GenericConnectorContext context, string tableName)
        {
            var columnResult =
                context.Database.SqlQuery<string>(
                    @"select name from sys.columns where [Name] = @p0 and Object_ID = Object_ID(@p1)",
                    UniqueIdentifierName, $@"[dbo].[{tableName}]");

            return columnResult.Any();
        }

        public static string RemoveSpecialCharacters(string str)
        {
            var sb = new StringBuilder();
            foreach (var c in str)
            {
                // Keeps only ASCII letters and digits, so the result can be used in a namespace.
                // For example, "Acme Co." becomes "AcmeCo". A name with no such characters yields
                // an empty segment.
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 
        /// We create one Assembly with Velrilin Tables/Objects for multiple different RecordSchema types if we find them
        /// Remember - we passed in a list of schemas that we generated up above, this code does a key lookup on the schema and pulls back the files.
        /// 
        /// we will take a record schema, and map across the parent/base VelrilinTable properties, then run through each json property and attempt to type/map from
        /// JSON property to CSharp property. Any object that fails type inference/mapping in our object schema will get mapped as an 'object', and then
        /// we will attempt to serialize/dump it to the IxAction payload.
        /// 
        /// Please note the value property key is the one that actually is mutated/sent back up to the API
        /// 
        /// Finally, this hands the classes off to CsharpClassWriter which will spit out the code and compile it into an assembly.
        /// </summary>
        /// <param name="schemas"></param>
        /// <returns></returns>
        public Assembly GenerateAssembly(IDataSchema[] schemas)
        {
            if (VerboseLogging)
            {
                Log.Debug("Attempting to write code/create assembly for processed objects.");
            }

            var assemblerNamespace = $@"PriviNia.Organizations.{RemoveSpecialCharacters(OrganizationContext.GetOrganization().OrganizationName)}";
            
            var assemblyGenerator = new VelrilinModelAssemblyGenerator(Config.VelrilinAssemblyGeneratorConfiguration);
            var modelClassGenerator = new VelrilinModelClassGenerator(
                    assemblerNamespace,
                    Config.VelrilinAssemblyGeneratorConfiguration,
                    schemas);

            var classes = modelClassGenerator.GetClasses().ToArray();

            if (VerboseLogging)
            {
                Log.Debug("Classes emitted:");
                foreach (var c in classes)
                {
                    Log.Debug(c.ToString());
                }
            }
            
            try
            {
                return assemblyGenerator.GenerateAssembly(classes);
            }
            catch (CompilationException ex)
            {
                // Logs the generated source before the compile errors, so failures can be traced
                // to the emitted code. The exception is then rethrown.
                Log.Info(ex.Code);

                foreach (var e in ex.DiagnosticsErrors)
                {
                    Log.Warn($"Compile error: {e}");
                }

                throw;
            }
        }

        /// <summary>
        /// Retrieves all of the process caches, and delves into them to make sure the data schema info 
        /// lines up with the type info that will be committed to the db
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        internal async Task<ProcessCache[]> GetProcessCachesAndGenerateObjectInfos(GenericConnectorContext context)
        {
            var configuredObjects = Config.VelrilinAssemblyGeneratorConfiguration?.ModelConfigurations?.Select(m => m.ObjectName).ToArray() ?? Array.Empty<string>();
            var isProcessed = false;
            
            
            //get back all the process caches (our list of files) and go through them to see of any of them are json
            var processCacheByObjectNames = context.ProcessCaches.Where(p => p.OrganizationId == OrganizationId && configuredObjects.Contains(p.ObjectName) && p.Processed == isProcessed).GroupBy(p => p.ObjectName).ToArray();

            var response = new List<ProcessCache>();

            foreach (var processCache in processCacheByObjectNames)
            {
                // The schema comes from the first cache in the group only. Other caches for the
                // same object are assumed to share it.
                var schema = (Connector.DataSchemaField[])JsonConvert.DeserializeObject(processCache.First().ObjectSchemaFieldsJson, typeof(Connector.DataSchemaField[]));
                await InsertOrUpdateOrganizationObjectInfo(processCache.Key, schema, context);

                //determine if we need to include all the files, or only those of the latest run
                if (processCache.Any(p => p.StreamUploadMode == StreamUploadMode.Stream))
                {
                    response.AddRange(processCache.ToList());
                }
                else
                {
                    // Any non-stream cache with fewer than 50,000 records is taken as a final file
                    // of some run. More than one such file means files from an earlier run are
                    // still pending, and only the newest run is kept below.
                    if (processCache.Count(x => x.Count < 50_000) > 1)
                    {
                        Log.Warn("Detected Process Caches from a prior run that will be skipped and marked as processed.");
                    }

                    Guid? correlationId = null;

                    // Walks from the newest Id down and stops at the first record whose
                    // CorrelationId differs from the one before it. Only the contiguous newest run
                    // is returned. If the newest record has a null CorrelationId, the next record
                    // must also be null to be kept.
                    foreach (var record in processCache.OrderByDescending(r => r.Id))
                    {
                        if (correlationId != null && !(record.CorrelationId == correlationId))
                        {
                            break;
                        }

                        response.Add(record);
                        correlationId = record.CorrelationId;
                    }

                    // Caches left out of the response are marked processed so later runs never
                    // pick them up, even though their records are never upserted.
                    foreach (var record in processCache.Except(response))
                    {
                        record.Processed = true;
                        context.Entry(record).State = EntityState.Modified;
                    }
                }
            }

            //we need to do this update out of band so that the reader can close, otherwise you will get a connection lock

            await context.SaveChangesAsync();

            return response.ToArray();
        }

        internal async Task InsertOrUpdateOrganizationObjectInfo(string objectName, IDataSchemaField[] schema, GenericConnectorContext context)
        {
            // SingleOrDefault throws if duplicate object info rows exist for this organization and
            // object.
            var orgObjectInfo = await context.OrganizationObjectInfos.SingleOrDefaultAsync(i => i.ObjectName == objectName && i.OrganizationId == OrganizationId);

            if (orgObjectInfo == null)
            {
                orgObjectInfo =
                    new OrganizationObjectInfo()
                    {
                        OrganizationId = OrganizationId,
                        ObjectName = objectName,
                    };

                context.OrganizationObjectInfos.Add(orgObjectInfo);
            }

            // Overwrites the stored schema each time. The change is saved only by the caller's
            // next SaveChangesAsync.
            orgObjectInfo.ObjectSchemaFieldsJson = JsonConvert.SerializeObject(schema);
        }
    }
}
