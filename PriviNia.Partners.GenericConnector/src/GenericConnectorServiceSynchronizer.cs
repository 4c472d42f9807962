/*
 * Builds and runs generated synchronizers for one organization. It reads the newest upload record
 * for each object name and turns each processed record's stored field JSON into a data schema. It
 * then generates model classes from those schemata, generates SQL classes from the configured
 * mappings, and compiles both sets into one in-memory assembly. For each mapping that asks to
 * sync, it creates the compiled type whose name ends with that mapping's hash code and executes
 * it. A "GenericConnector Upload Processor" service configuration must exist for the same
 * organization.
 */
using Connector;
using Connector.Core;
using Connector.Roslyn;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.GenericConnector.CodeGen;
using PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Partners.GenericConnector.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// An PriviNia Synchronizer for the Generic Connector
    /// </summary>
    [ServiceRunner("GenericConnector Service Synchronizer", typeof(GenericConnectorConformedSyncConfig))]
    public class GenericConnectorServiceSynchronizer : Synchronizer<GenericConnectorConformedSyncConfig>
    {
        /// <summary>
        /// MEF supplies both arguments through the named imports, and they are passed unchanged to
        /// the base synchronizer.
        /// </summary>
        [ImportingConstructor]
        public GenericConnectorServiceSynchronizer([Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration, [Import("jobId")]Guid jobId) : base(serviceConfiguration, jobId)
        {

        }

        public override async Task RunAsync()
        {
            var context = new GenericConnectorContext();

            var schemata = await GetProcessCachesAndGenerateObjectInfos(context); // returns the schemata that describe the fields of the uploaded files
            
            // Then we should re-generate the Velrilin model classes.
            var processorServiceConfiguration = await new AccountDbContext().ServiceConfiguration.SingleOrDefaultAsync(c => c.Service.ServiceName == "GenericConnector Upload Processor" && c.Organization_Id == OrganizationId);

            // SingleOrDefaultAsync gives null when no configuration matches and throws when more
            // than one does.
            if (processorServiceConfiguration == null)
            {
                throw new InvalidOperationException("No GenericConnector Upload Processor config found.");
            }

            var processorConfiguration = processorServiceConfiguration.ConfigurationAs<GenericConnectorProcessorConfig>();

            // Only spaces are replaced; other characters in the organization name are passed
            // through unchanged. For example, "Acme Corp" gives "PriviNia.Partners.Acme_Corp".
            var assemblyName = "PriviNia.Partners." + OrganizationContext.GetOrganization().OrganizationName.Replace(" ", "_"); // assembly names cannot have spaces in them.

            var entityAssemblyGenerator = new VelrilinModelClassGenerator(assemblyName, processorConfiguration.VelrilinAssemblyGeneratorConfiguration, schemata);
            var modelClasses = entityAssemblyGenerator.GetClasses().ToArray();

            // A mapping is kept only if its SdbTypeName equals the name of a built schema.
            // Mappings for objects that were skipped or failed during schema building are dropped
            // with a warning.
            var mappingConfigurations = Config.MappingConfigurations
                .Select(c =>
                {
                    if (schemata.Select(s => s.Name).Contains(c.SdbTypeName))
                    {
                        return c;
                    }

                    Log.Warn($"No schema called {c.SdbTypeName} could be found. Check the logs for more information.");
                    return null;
                })
                .Where(c => c != null)
                .ToArray();
            
            var assemblyGenerator = new SqlGeneratorClassGenerator(assemblyName, mappingConfigurations, modelClasses);
            var sqlClasses = assemblyGenerator.GetClasses();
            var sqlAssemblyGenerator = new SqlGeneratorAssemblyGenerator();

            Assembly classAssembly = default;
            try { 
                // Model and SQL classes are compiled together into a single assembly.
                classAssembly = sqlAssemblyGenerator.GenerateAssembly(new IEnumerable<CSharpClass>[]{ modelClasses, sqlClasses }.SelectMany(c => c));
            }
            catch(CompilationException ce)
            {
                // Each diagnostic is logged at Error or Warn according to its severity. The bare
                // throw then rethrows the original exception with its stack trace, so the run
                // fails.
                foreach(var error in ce.DiagnosticsErrors)
                {
                    Log.Error("Assembly failed to generate.");
                    var message = error.ToString();

                    if (error.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Error)
                    {
                        Log.Error(message);
                    }
                    else
                    {
                        Log.Warn(message);
                    }
                }

                throw;
            }
            
            var types = classAssembly.GetTypes();

            // Sync must be exactly true; a null SyncOptions or a null Sync value skips the
            // mapping.
            foreach(var synchronizer in mappingConfigurations.Where(m => m?.SyncOptions?.Sync == true))
            {
                // The unchecked cast to uint turns a negative hash code into a positive number, so
                // the suffix contains no minus sign. For example, -1 becomes "4294967295".
                var hashCode = unchecked((uint) synchronizer.GetHashCode()).ToString();
                // Single throws if no compiled type name, or more than one, ends with this suffix.
                // Typing the instance as dynamic makes the ExecuteAsync call bind at runtime to
                // the instance's actual type.
                dynamic synchronizerInstance = Activator.CreateInstance(types.Single(t => t.Name.EndsWith(hashCode)), ServiceId, OrganizationId, synchronizer.SyncOptions);
                await ExecuteAsync(synchronizerInstance);
            }
        }

        /// <summary>
        /// Returns one schema per object name whose newest record could be used. Objects that are
        /// skipped are logged, and the array can be empty.
        /// </summary>
        internal async Task<IDataSchema[]> GetProcessCachesAndGenerateObjectInfos(GenericConnectorContext context)
        {
            var tableNameProvider = new SchemaAndOrganizationTableNameProvider(OrganizationContext.GetOrganization().OrganizationName);

            // The newest record of each group is the one with the highest Id. The query runs only
            // when ToArrayAsync is awaited below.
            var cachesGrouped = context.ProcessCaches.Where(p => p.OrganizationId == OrganizationId).GroupBy(p => p.ObjectName).Select(p => new
            {
                ObjectName = p.Key,
                LastUploadedRecord = p.OrderByDescending(r => r.Id).FirstOrDefault()
            });

            var allSchemaRecordInfos =
                (await cachesGrouped.ToArrayAsync())
                .Select(c =>
                {
                    var schema = c.LastUploadedRecord;
                    var originalSchemaJSON = schema.ObjectSchemaFieldsJson;

                    // Only the newest record is checked. An unprocessed newest upload skips the
                    // object even if older records were processed.
                    if (!schema.Processed)
                    {
                        Log.Warn($"The latest uploaded file of object type {c.ObjectName} has not yet been processed. Please run the GenericConnector Upload Processor before attempting to sync these records.");
                        return null;
                    }

                    if (string.IsNullOrWhiteSpace(originalSchemaJSON))
                    {
                        Log.Error($"The last uploaded file of type {c.ObjectName} has been processed, but for some reason the object's schema data was not attached to the record. This schema data is required for the Synchronizer to run. Please check the logs in the Upload Processor and ensure that it is running correctly.");
                        return null;
                    }

                    try
                    {
                        var schemaName = c.ObjectName;
                        // Deserialization errors are caught for each object, so one bad JSON
                        // payload leaves the other schemata intact.
                        var generationSchema = JsonConvert.DeserializeObject<DataSchemaField[]>(originalSchemaJSON);
                        // The table name comes from a provider built with the organization's name.
                        return new DataSchema(schemaName, generationSchema, tableNameProvider.GetTableName(schemaName));
                    }
                    catch(Exception e)
                    {
                        Log.Error($"An error occurred when trying to generate a data schema for {c.ObjectName}.", e);
                        return null;
                    }
                })
                .Where(c => c != null)
                .ToArray();

            return allSchemaRecordInfos;
        }
    }
}
