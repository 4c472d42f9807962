/*
 * Runs the upload processor for Sage 300 CRE records, giving the base runner a new
 * Sage300CreContext and resolving incoming source type names to types in this assembly. RunAsync
 * wraps the base RunProcessor so that any failure is logged through a verbose Sage300CreLogger
 * before being rethrown. GetSourceTargetTypePairStatic finds the one type whose simple name equals
 * the given name and returns it as both source and target of the pair.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Models.ApMessaging;
using PriviNia.Partners.Sage300Cre.Models.Construc;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using GnetLogger;

namespace PriviNia.Partners.Sage300Cre
{
    [ServiceRunner("Sage300Cre Upload Processor 2", typeof(ConfigBase))]
    public class Sage300CreUploadProcessor : Processors.ServiceRunners.Upload.UploadProcessorServiceRunner<ConfigBase>
    {
        [ImportingConstructor]
        public Sage300CreUploadProcessor([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("jobId")] Guid jobId)
           : base(serviceConfiguration, apiCommunicator, null, jobId, new Sage300CreContext())
        {

        }

        public override async Task RunAsync()
        {
            try
            {
                await RunProcessor();
            }
            catch (Exception e)
            {
                var logger = new Sage300CreLogger(Log, "Sage300CreUploadProcessorLog", true);

                logger.SageError("Exception when running: Sage300CreUploadProcessor");
                logger.SageError(e.Message ?? "");
                logger.SageError($"{e}");

                throw;
            }
        }

        public override Processors.ServiceRunners.Upload.SourceTargetTypePair GetSourceTargetTypePair(string sourceTypeName)
        {
            return GetSourceTargetTypePairStatic(sourceTypeName, Log);
        }

        /// <summary>
        /// Being static, this needs only a logger and not a processor instance, and its logger is
        /// always created with verbose output on.
        /// </summary>
        public static Processors.ServiceRunners.Upload.SourceTargetTypePair GetSourceTargetTypePairStatic(string sourceTypeName, ILogger log)
        {
            var logger = new Sage300CreLogger(log, "Sage300CreUploadProcessorLog", true);
            Type type;
            // GetTypes runs before the try, so a failure loading the assembly's types propagates
            // without the wrapping below.
            var allTypes = GetSage300CreAssembly().GetTypes().ToList();
            logger.SageDebug($"Attempting to map {sourceTypeName}");
            try
            {
                // The match is on Name alone, case-sensitive and ignoring namespace. For example,
                // ApInvoice resolves only if exactly one type in the assembly is called ApInvoice,
                // and Single throws both when none matches and when two namespaces define the same
                // name.
                type = allTypes.Single(t => t.Name == sourceTypeName);
            }
            catch (Exception e)
            {
                logger.SageError($"Error when trying to map {sourceTypeName}");
                logger.SageError(e.Message ?? "");
                logger.SageError($"{e}");
                // The new exception lists every type name in the assembly and keeps the original
                // as its inner exception.
                throw new Exception($"Type named: {sourceTypeName} not found in [{String.Join(", ", allTypes.Select(t => t.Name))}]", e);
            }
            logger.SageDebug($"Mapped {sourceTypeName} to {type.FullName}");

            // Source and target are the same type, so no separate target model is looked up.
            return new Processors.ServiceRunners.Upload.SourceTargetTypePair(type, type);
        }

        public static Assembly GetSage300CreAssembly()
        {
            return typeof(Sage300CreUploadProcessor).Assembly;
        }
    }
}
